/*
 * Opens the reward room door after the reward panel closes. Enabling plays the door sound. Update
 * then polls GameManager's flag and, while it is set, activates the door, sets its Open animation
 * and picks its target scene.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class RewardManager : MonoBehaviour
{
    [SerializeField]
    private TriggerChangeScene rewardRoomDoor;

    private void OnEnable()
    {
        MasterAudio.PlaySound("Reward_Room_Door");
    }

    private void Update()
    {
        if (UnitySingleton<GameManager>.Instance.RewardPanelClosed)
        {
            rewardRoomDoor.Active = true;
            rewardRoomDoor.gameObject.GetComponent<Animator>().SetBool("Open", true);
            if (rewardRoomDoor.gameObject.GetComponent<CameraFocus>() == null)
            {
                rewardRoomDoor.gameObject.AddComponent<CameraFocus>();
            }
            // Only a Blood boss challenge with the credits not yet seen leads to the ending scene.
            // Every other case leads to the reward room.
            if (UnitySingleton<GameManager>.Instance.ActiveChallenge.Season == Season.Blood && UnitySingleton<GameManager>.Instance.ActiveChallenge.IsBossChallenge && PlayerInfo.Instance.CreditSeen==false)
            {
                rewardRoomDoor.TargetScene = "EndingScene";
            }
            else
            {
                rewardRoomDoor.TargetScene = "RewardRoom";
            }
        }
    }
}
