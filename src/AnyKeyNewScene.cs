/*
 * Starts a transition to sceneName on any controller button or any keyboard or mouse key, setting
 * the wait value to 2.5 for a controller button and 2.6 for a key.
 */
using UnityEngine;

/// <summary>
/// Used for the intro to load the next scene, also works for controller inputs
/// </summary>
public class AnyKeyNewScene : MonoBehaviour
{
    [SerializeField] private string sceneName = "MainMenu";

    private void Update()
    {
        // Keys are checked in both branches, so the keyboard still works while a controller is
        // attached.
        if (PlayerActions.Instance.Device != null)
        {
            if (PlayerActions.Instance.Device.AnyButtonIsPressed)
            {
                PlayerActions.Instance.WaitForSeceonds = 2.5f;
                UnitySingleton<GameManager>.Instance.SceneTransition(sceneName, true, 1.5f, null);
            }
            else if (Input.anyKey)
            {
                PlayerActions.Instance.WaitForSeceonds = 2.6f;
                UnitySingleton<GameManager>.Instance.SceneTransition(sceneName, true, 1.5f, null);
            }
        }
        else if (Input.anyKey)
        {
            PlayerActions.Instance.WaitForSeceonds = 2.6f;
            UnitySingleton<GameManager>.Instance.SceneTransition(sceneName, true, 1.5f, null);
        }
    }

}
