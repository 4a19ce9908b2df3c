/*
 * Lets a gamepad edit a Slider. Invoke enters an editing mode that blocks menu changes, container
 * navigation and the master controller, and claims input priority. While the mode is active,
 * Update moves the value with the D-pad or the stick, and Return or Interact exits and restores
 * everything. Fix does the same restoration when ReadingControllerInput reports false.
 */
using UnityEngine;
using UnityEngine.UI;

public class SliderSelectable : SelectableBase {

    [SerializeField] Slider slider;

    [System.NonSerialized] int priority;
    [SerializeField] MenuController controller;
    [SerializeField] MasterController masterController;
    bool active = false;

    int olderPriority;

    private void Awake() {
        // The instance ID is distinct among live objects, so each slider claims its own priority
        // value.
        priority = GetInstanceID();
    }

    public override void Invoke() {
        active = true;

        if (controller != null) { controller.CanChangeMenu = false; }
        if (container != null) { container.Active = false; }
        if (masterController != null) { masterController.enabled = false; }
        // This keeps two levels of priority. If Current is 5 and Old is 2, Invoke sets Current to
        // the ID, Old to 5 and olderPriority to 2, and exit restores Current to 5 and Old to 2.
        olderPriority = PlayerActions.Instance.OldPriority;
        PlayerActions.Instance.OldPriority = PlayerActions.Instance.CurrentPriority;
        PlayerActions.Instance.CurrentPriority = priority;

        PlayerActions.Instance.ReadingControllerInput += Fix;
    }

    /// <summary>
    /// Unsubscribes itself, so Fix is detached after this release.
    /// </summary>
    void Fix(bool obj) {
        if (!obj) {
            active = false;
            if (controller != null) { controller.CanChangeMenu = true; }
            if (masterController != null) { masterController.enabled = true; }
            if (container != null) { container.Active = true; }
            PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority;
            PlayerActions.Instance.OldPriority = olderPriority;
            PlayerActions.Instance.ReadingControllerInput -= Fix;
        }
    }

    private void Update() {
        if (active) {
            if (PlayerActions.Instance.InputHeld(ControlActions.DpadRight, priority)) {
                // The D-pad moves the value 24 units per second of unscaled time, so editing still
                // works while timeScale is zero.
                slider.value += 24 * Time.unscaledDeltaTime;
            }
            else if (PlayerActions.Instance.InputHeld(ControlActions.DpadLeft, priority)) {
                slider.value -= 24 * Time.unscaledDeltaTime;
            }
            else {
                // Stick tilt scales the speed, so an X of 0.5 gives 13.5 units per second.
                slider.value += PlayerActions.Instance.Move.X * 27 * Time.unscaledDeltaTime;
            }

            if (PlayerActions.Instance.InputDown(ControlActions.MenuReturn, priority, true, 0.01f) || PlayerActions.Instance.InputDown(ControlActions.Interact, priority, true, 0.01f)) {
                active = false;

                if (controller != null) { controller.CanChangeMenu = true; }
                if (masterController != null) { masterController.enabled = true; }
                if (container != null) { container.Active = true; }
                PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority;
                PlayerActions.Instance.OldPriority = olderPriority;
                PlayerActions.Instance.ReadingControllerInput -= Fix;
            }
        }
    }
}
