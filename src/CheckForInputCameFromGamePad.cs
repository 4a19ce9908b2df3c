/*
 * Shows this object only while input comes from a gamepad and the matching menu panel is open.
 * Awake subscribes ChangeActive to the ReadingControllerInput event on PlayerActions and hides the
 * object at once without gamepad input, and OnDestroy unsubscribes. OnEnable checks the menu
 * controller before the spellbook, while ChangeActive checks them in the reverse order, and a
 * false event always hides the object.
 */
using UnityEngine;

public class CheckForInputCameFromGamePad : MonoBehaviour {
    [SerializeField] SpellbookController controller;
    [SerializeField] MenuController menuController;
    /// <summary>
    /// True pairs this object with spellsMenu or settingsPanel, and false pairs it with runesMenu
    /// or controlsPanel.
    /// </summary>
    [SerializeField] bool isRightBumberForRunes = true;
    [SerializeField] MasterController masterController;

    private void Awake() {
        // Subscribing in Awake keeps the handler attached while the object is inactive, so a later
        // true event can reactivate it.
        PlayerActions.Instance.ReadingControllerInput += ChangeActive;
        if (!PlayerActions.Instance.InputCameFromGamePad) { gameObject.SetActive(false); }
    }

    private void OnEnable() {
        // OnEnable only ever hides the object when there is no gamepad input; with a gamepad, it
        // leaves the object shown.
        if (PlayerActions.Instance.InputCameFromGamePad) {
            if(menuController != null) {
                // A controls-page hint stays shown here while a gamepad is in use.
                if (menuController.controlsPanel.activeSelf && isRightBumberForRunes == false) { gameObject.SetActive(true); return; }
                if (menuController.settingsPanel.activeSelf && isRightBumberForRunes == true) { gameObject.SetActive(true); return; }
            }
            else if (controller != null) {
                if (controller.spellsMenu.activeSelf && isRightBumberForRunes == true) { gameObject.SetActive(true); return; }
                if (controller.runesMenu.activeSelf && isRightBumberForRunes == false) { gameObject.SetActive(true); return; }
            }
        }
        else {
            gameObject.SetActive(false);
        }
    }

    void ChangeActive(bool obj) {
        if (obj) {
            if (controller != null) {
                if (controller.spellsMenu.activeSelf && isRightBumberForRunes == true) { gameObject.SetActive(true); return; }
                if (controller.runesMenu.activeSelf && isRightBumberForRunes == false) { gameObject.SetActive(true); return; }
            }
            else if(menuController != null && menuController.controlsPanel != null) {
                if (menuController.controlsPanel.activeSelf && isRightBumberForRunes == false) { gameObject.SetActive(true); return; }
                if (menuController.settingsPanel.activeSelf && isRightBumberForRunes == true) { gameObject.SetActive(true); return; }
            }
            else if(masterController != null) {
                // With only masterController assigned, any true event shows the object, whatever
                // panels are open.
                gameObject.SetActive(true); return;
            }
        }
        else
        {
            gameObject.SetActive(false);
        }
    }

    private void OnDestroy() {
        PlayerActions.Instance.ReadingControllerInput -= ChangeActive;
    }
}
