/*
 * Runs the credits screen. Start marks the credits as seen, saves and unlocks an achievement. Each
 * frame returns to the main menu once the animator's first layer has played through, or as soon as
 * any device button or key is pressed.
 */
using UnityEngine;

public class CreditScene : MonoBehaviour
{

     [SerializeField] private Animator animator;
     // Use this for initialization
     void Start()
     {
          PlayerInfo.Instance.CreditSeen = true;
          SaveManager.Instance.StartSave();
          SteamAchievements.Instance.UnlockSteamAchievement("ACH_Durendell");
     }

     // Update is called once per frame
     void Update()
     {
          if (!AnimatorIsPlaying())
          {
               GameManager.Instance.SceneTransition("MainMenu", true, 1.5f);
          }

          if (PlayerActions.Instance.Device != null)
          {
               if (PlayerActions.Instance.Device.AnyButtonIsPressed)
               {
                    PressAnyKey();
               }
               else if (Input.anyKey)
               {
                    PressAnyKey();
               }
          }
          else if (Input.anyKey)
          {
               PressAnyKey();
          }
     }

     private bool AnimatorIsPlaying()
     {
          // normalizedTime counts passes through the current state on layer 0, e.g. 0.5 halfway
          // and 1.0 at the end, so below 1 means the first pass is still running.
          return animator.GetCurrentAnimatorStateInfo(0).normalizedTime < 1;
     }

     private void PressAnyKey()
     {
          GameManager.Instance.SceneTransition("MainMenu", true, 1.5f);

          SteamAchievements.Instance.UnlockSteamAchievement("ACH_Durendell");
     }
}
