/*
 * While enabled, registers a control action as paused with PlayerActions and unregisters it on
 * disable. When activeForGamemode is set, the MenuReturn input, read even while paused, hides this
 * object and makes every listed menu button interactable again.
 */
using UnityEngine;
using UnityEngine.UI;

public class PauseAction : MonoBehaviour
{
    [SerializeField]
    private ControlActions actionToPause;

    [SerializeField]
    private bool activeForGamemode;

    [SerializeField]
    private Button[] menu;

    private void OnEnable()
    {
        PlayerActions.Instance.AddPausedAction(actionToPause);
    }

    private void OnDisable()
    {
        PlayerActions.Instance.RemovePausedAction(actionToPause);
    }

    private void Update()
    {
        if (activeForGamemode)
        {
            if (PlayerActions.Instance.InputDownIgnorePause(ControlActions.MenuReturn))
            {
                // Deactivating runs OnDisable first, which releases the paused action before the
                // buttons are restored.
                gameObject.SetActive(false);
                for (int i = 0; i < menu.Length; i++)
                {
                    menu[i].interactable = true;
                }
            }
        }
    }
}
