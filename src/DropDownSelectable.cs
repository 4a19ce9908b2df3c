/*
 * Invoking this selectable opens the option list of the assigned Dropdown.
 */
using UnityEngine;
using UnityEngine.UI;

public class DropDownSelectable : SelectableBase {

    [SerializeField] Dropdown dropdown;
    
    public override void Invoke() {
        dropdown.Show();
    }
}
