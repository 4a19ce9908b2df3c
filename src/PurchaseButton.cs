/*
 * Makes a purchase button clickable again and restarts its container component.
 */
using UnityEngine;

public class PurchaseButton : MonoBehaviour {
    [SerializeField] private AddToButtonContainer button;

    public void InteractableTrue() {
        button.Button.interactable = true;
        // Toggling enabled off and on makes Unity call the component's OnDisable and OnEnable
        // again while its object is active.
        button.enabled = false;
        button.enabled = true;
    }
}
