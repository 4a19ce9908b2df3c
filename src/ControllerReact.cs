/*
 * Keeps a prompt label in step with the active input device: keyboard letters Q (A on AZERTY) and
 * E switch to gamepad Y and X, and back again. Awake sets the first label and subscribes
 * ChangeToWork to the controller-input event, which handles every later switch. When no label is
 * assigned, the whole object is shown only while keyboard input is in use.
 */
using UnityEngine.UI;
using UnityEngine;

public class ControllerReact : MonoBehaviour
{
    [SerializeField] private Text potionUseText;
    private void Awake()
    {
        PlayerActions.Instance.ReadingControllerInput += ChangeToWork;
        // On an AZERTY layout a Q label becomes A before the gamepad check, which is why the
        // gamepad branches accept either letter.
        if (potionUseText != null && potionUseText.text == "Q" && LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.AZERTY)
        {
            potionUseText.text = "A";
        }

        if (PlayerActions.Instance.InputCameFromGamePad == true)
        {
            if(potionUseText != null)
            {
                if(potionUseText.text == "Q" || potionUseText.text == "A")
                {
                    potionUseText.text = "Y";
                }
                else if(potionUseText.text == "E")
                {
                    potionUseText.text = "X";
                }
            }
            else
            {
                gameObject.SetActive(false);
            }
        }
    }

    private void ChangeToWork(bool obj)
    {
        // Unity's overloaded equality makes a destroyed component compare equal to null, so a call
        // after destruction unsubscribes the handler from the singleton event instead of touching
        // the label.
        if(this == null)
        {
            PlayerActions.Instance.ReadingControllerInput -= ChangeToWork;
            return;
        }


        if (potionUseText != null)
        {
            // A true argument maps to gamepad letters; false restores keyboard letters, choosing Q
            // or A from the current layout.
            if (obj == true)
            {
                if (potionUseText.text == "Q" || potionUseText.text == "A")
                {
                    potionUseText.text = "Y";
                }
                else if (potionUseText.text == "E")
                {
                    potionUseText.text = "X";
                }
            }
            else
            {
                if (potionUseText.text == "Y")
                {
                    if (LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.QWERTY)
                    {
                        potionUseText.text = "Q";
                    }
                    else if (LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.AZERTY)
                    {
                        potionUseText.text = "A";
                    }
                }
                else if (potionUseText.text == "X")
                {
                    potionUseText.text = "E";
                }
            }
        }
        else
        {
            // Without a label the object is hidden for gamepad input and shown for keyboard input.
            gameObject.SetActive(!obj);
        }
    }
}
