/*
 * Waits on the death screen for any gamepad button or keyboard key, then starts a transition to
 * the MainMenu scene.
 */
using UnityEngine;

public class DeathSceneScript : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
        // Without a device only the keyboard is polled; with one, the gamepad buttons are checked
        // first and the keyboard is used as a fallback.
        if (PlayerActions.Instance.Device != null)
        {
            if (PlayerActions.Instance.Device.AnyButtonIsPressed)
            {
                PressAnyKey();
            }
            else
            {
                if (Input.anyKey)
                {
                    PressAnyKey();
                }
            }
        }
        else
        {
            if (Input.anyKey)
            {
                PressAnyKey();
            }
        }
    }
    private void PressAnyKey()
    {
        GameManager.Instance.SceneTransition("MainMenu", true, 1.5f);
    }
}
