/*
 * Uses a shared static list to keep at most one of these prompts visible. The newest enabled
 * prompt moves to the front, and the old front is hidden but kept in the list. Disabling the front
 * removes it and shows the next one. A prompt also hides on the ConsumeHealthPot input, when the
 * player UI controller object is inactive, or when input leaves the controller. Update copies the
 * front into Active.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YIsDown : MonoBehaviour
{
    private static List<YIsDown> actives = new List<YIsDown>();
    private static YIsDown placeholder = null;
    private static bool disableThroughInputTypeChange = false;
    public static YIsDown Active;
    private void OnEnable()
    {
        // The prompt just re-shown records itself as Active and hides again. The flag is cleared
        // only after SetActive(false) returns, and its OnDisable first re-shows the next front, so
        // hiding carries on down the list.
        if (disableThroughInputTypeChange)
        {
            Active = this;
            gameObject.SetActive(false);
            disableThroughInputTypeChange = false;
        }
        else if (!actives.Contains(this))
        {

            PlayerActions.Instance.ReadingControllerInput += DisableNeeded;
            actives.Add(this);

            // Example: list [A], then B is enabled, giving [A, B]. A is hidden, with placeholder
            // keeping its OnDisable from removing it, and the swap gives [B, A].
            if (actives.Count > 1)
            {
                placeholder = actives[0];
                placeholder.gameObject.SetActive(false);
                actives[0] = actives[actives.Count - 1];
                actives[actives.Count - 1] = placeholder;
                placeholder = null;
            }
        }
    }

    private void DisableNeeded(bool obj)
    {
        if (!obj)
        {
            if (actives.Count > 1)
            {
                disableThroughInputTypeChange = true;
            }
            gameObject.SetActive(false);
        }
    }

    private void Update()
    {
        if(actives.Count > 0)
        {
            Active = actives[0];
        }

        if (PlayerActions.Instance.InputDown(ControlActions.ConsumeHealthPot, PlayerActions.Instance.CurrentPriority))
        {
            gameObject.SetActive(false);
        }

        if (!GameManager.Player.PlayerUI.Controller.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDisable()
    {
        PlayerActions.Instance.ReadingControllerInput -= DisableNeeded;
        // placeholder != this keeps a front that is being swapped out in the list.
        if (!Singleton.IsApplicationClosing && placeholder != this)
        {
            actives.Remove(this);

            if (actives.Count > 0 && actives[0] != null)
            {
                actives[0].gameObject.SetActive(true);
            }
        }
    }
}
