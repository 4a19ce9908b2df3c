/*
 * Invoking flips the camera-shake toggle when one is assigned, and otherwise inverts isOn on the
 * Unity Toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class ToggleSelectable : SelectableBase {

    [SerializeField] Toggle unityToggle;
    [SerializeField] ToggleCamShake toggle;

    public override void Invoke() {
        if(toggle != null) {
            toggle.Toggle();         
            return;
        }
        unityToggle.isOn = !unityToggle.isOn;
    }
}
