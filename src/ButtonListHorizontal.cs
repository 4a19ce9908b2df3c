/*
 * Drives a horizontal row of UI buttons from gamepad input. Each frame, Update moves the selection
 * with the d-pad or left stick, wrapping at both ends, keeps the selected button focused and
 * clicks it on Interact. LateUpdate, DisableFromButton and DisableFromButtonForced turn the
 * component off and, unless isRunecomps is set, make every button non-interactable. DisableThis is
 * subscribed to ReadingControllerInput only on the object named "UIForeground", and it restores
 * interactability. OnEnable and OnDisable set and clear UIManager's DontLetAgentReact flag.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonListHorizontal : ButtonContainer
{
    /// <summary>
    /// While false, LateUpdate skips its ConsumeHealthPot check for one frame and then sets the
    /// flag back to true; this class only ever sets it to true.
    /// </summary>
    internal bool DisableThisFrame = true;
    /// <summary>
    /// When set, disabling turns only this component off and leaves the buttons interactable.
    /// </summary>
    [SerializeField] private bool isRunecomps;

    private void Update()
    {
        // Tracks whether the controller object is active, so the list turns itself off as soon as
        // that object is inactive.
        enabled = GameManager.Player.PlayerUI.Controller.gameObject.activeSelf;
        if (buttonsInMenu.Count > 0 && GameManager.Player.PlayerUI.Controller.gameObject.activeSelf)
        {
            // Right steps forward and wraps past the end; with 3 buttons, a selection of 2 becomes
            // 0.
            if (PlayerActions.Instance.InputDown(ControlActions.DpadRight, PlayerActions.Instance.CurrentPriority, true, 0.01f ) ||leftStickReading.Right)
            {
                selected++;
                if (selected >= buttonsInMenu.Count)
                {
                    selected = 0;
                }
            }
            // Left steps back and wraps from 0 to Count - 1.
            if (PlayerActions.Instance.InputDown(ControlActions.DpadLeft, PlayerActions.Instance.CurrentPriority, true, 0.01f ) || leftStickReading.Left)
            {
                selected--;
                if (selected < 0)
                {
                    selected = buttonsInMenu.Count - 1;
                }
            }

            // Brings selected back into range if the list shrank since the last frame, so Select
            // and the Interact lookup index a real button.
            if (selected >= buttonsInMenu.Count)
            {
                selected = 0;
            }
            buttonsInMenu[selected].Button.Select();

            if (PlayerActions.Instance.InputDown(ControlActions.Interact, PlayerActions.Instance.CurrentPriority, true, 0.01f))
            {
                // A non-interactable selection swallows Interact: the click and the Y indicator
                // step are both skipped.
                if(!buttonsInMenu[selected].Button.interactable)
                    return;
                buttonsInMenu[selected].Button.onClick.Invoke();
                
                // Applies only to the "UIForeground" list while the runes menu is open. A click
                // that PlayerUI flagged as successful is consumed here by resetting the flag, and
                // it reveals the button's Y indicator.
                if (gameObject.name == "UIForeground"&&GameManager.Player.PlayerUI.Controller.runesMenu.activeSelf
                                                     && GameManager.Player.PlayerUI.SuccesfulInput)
                {
                    GameManager.Player.PlayerUI.SuccesfulInput = false;
                    buttonsInMenu[selected].YIndicator.SetActive(true);
                }
            }
        }
    }

    private void LateUpdate()
    {
        if (DisableThisFrame)
        {
            // With the spells menu open, ConsumeHealthPot simply disables the list. Otherwise it
            // does so only when the controller has a current selection and this is not the
            // "UIForeground" list, and in that case it also resets the rune name and description
            // texts.
            if (GameManager.Player.PlayerUI.Controller.spellsMenu.activeSelf)
            {
                if (PlayerActions.Instance.InputDown(ControlActions.ConsumeHealthPot, PlayerActions.Instance.CurrentPriority, true, 0.01f))
                {
                    DisableFromButtonForced();
                }
            }
            else if (GameManager.Player.PlayerUI.Controller.CurrentlySelected != null
                     && gameObject.name != "UIForeground")
            {
                if (PlayerActions.Instance.InputDown(ControlActions.ConsumeHealthPot, PlayerActions.Instance.CurrentPriority, true, 0.01f))
                {
                    DisableFromButtonForced();
                    GameManager.Player.PlayerUI.Controller.runeName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneEmpty];
                    GameManager.Player.PlayerUI.Controller.runeDescription.text =
                        LocalizationKit.Instance[TextMarker.SpellbookRuneSelectionController];
                }
            }
        }
        else
        {
            DisableThisFrame = true;
        }
    }

    /// <summary>
    /// Unlike DisableFromButton, this ignores both the input source and SuccesfulInput.
    /// </summary>
    private void DisableFromButtonForced()
    {
        if (!isRunecomps)
        {
            for (int i = 0; i < buttonsInMenu.Count; i++)
            {
                buttonsInMenu[i].Button.interactable = false;
            }
        }

        enabled = false;
    }

    protected override void OnEnable()
    {
        // The subscription is made only on "UIForeground", which matches the unsubscribe in
        // OnDisable.
        UIManager.Instance.DontLetAgentReact = true;
        if (gameObject.name == "UIForeground")
        {
            PlayerActions.Instance.ReadingControllerInput += DisableThis;
        }
    }

    /// <summary>
    /// Acts only when the event reports false. With the spells menu open the list just turns off;
    /// otherwise every button is made interactable again.
    /// </summary>
    private void DisableThis(bool obj)
    {
        if (!obj)
        {
            if (GameManager.Player.PlayerUI.Controller.spellsMenu.activeSelf)
            {
                enabled = false;
                return;
            }
            for (int i = 0; i < buttonsInMenu.Count; i++)
            {
                buttonsInMenu[i].Button.interactable = true;
            }
        }
    }

    protected override void OnDisable()
    {
        // All cleanup is skipped while the application is closing.
        if (!Singleton.IsApplicationClosing)
        {
            UIManager.Instance.DontLetAgentReact = false;
            if (gameObject.name != "UIForeground")
            {
                // Non-foreground lists start again at the first button; the foreground list keeps
                // its selection and drops its handler.
                selected = 0;
            }
            else
            {
                PlayerActions.Instance.ReadingControllerInput -= DisableThis;
            }

            // Each spell bar highlight object is reactivated but its Image is disabled, so the
            // highlight is hidden yet its object stays active.
            for (int i = 0; i < GameManager.Player.PlayerUI.spellBarItems.Count; i++)
            {
                GameManager.Player.PlayerUI.spellBarItems[i].selectedHighlightImage.gameObject.SetActive(true);
                GameManager.Player.PlayerUI.spellBarItems[i].selectedHighlightImage.enabled = false;
            }
        }
    }



    /// <summary>
    /// Disables the list only when the last input came from a gamepad. On "UIForeground" it also
    /// requires SuccesfulInput, so a failed input leaves the list running.
    /// </summary>
    public void DisableFromButton()
    {
        if (gameObject.name == "UIForeground" && GameManager.Player.PlayerUI.SuccesfulInput == false)
            return;
        if (PlayerActions.Instance.InputCameFromGamePad)
        {
            if (!isRunecomps)
            {
                for (int i = 0; i < buttonsInMenu.Count; i++)
                {
                    buttonsInMenu[i].Button.interactable = false;
                }
            }

            enabled = false;
        }
    }
}
