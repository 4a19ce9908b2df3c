/*
 * Fills a UI dropdown with one entry for each KeyboardSelections value and writes the chosen entry
 * back to LocalizationKit. Clicking the dropdown shows the open-arrow sprite and registers
 * MenuReturn as a paused action, and OnCloseDropDown reverses both.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class KeyboardLayoutChoice : MonoBehaviour ,IPointerClickHandler
{
    [SerializeField]
    private Dropdown dropdown;
    [SerializeField]
    private Sprite openArrow;
    private List<string> dropdownElements=new List<string>();
    [SerializeField]
    private Sprite closedArrow;
    [SerializeField]
    private Image arrowShowCase;
    private void Start()
    {
        // SetActive(false) does not end this method, so the dropdown is still filled even when the
        // object is hidden.
        if (ControlManager.Instance.HasBoundDeviceConnected)
        {
            this.gameObject.SetActive(false);
        }
        dropdown.options.Clear();
        foreach (KeyboardSelections  ks in Enum.GetValues(typeof(KeyboardSelections)))
        {
            dropdownElements.Add(ks.ToString());
        }


        dropdown.AddOptions(dropdownElements);
        dropdown.onValueChanged.AddListener(SetKeyboardselction);

        // Option indices follow Enum.GetValues order, so this cast matches only if the enum values
        // run 0, 1, 2, and so on. If the value changes, onValueChanged fires, because the listener
        // is already attached.
        dropdown.value = (int)LocalizationKit.Instance.SelctedKeyboard;
    }

    private void SetKeyboardselction(int arg0)
    {
        // After the layout is stored, the control type is refreshed and any language-change
        // listeners are invoked.
        LocalizationKit.Instance.SelctedKeyboard = (KeyboardSelections)arg0;
        PlayerActions.Instance.SetControlType();
        if (LocalizationKit.Instance.OnLangaugeChange != null)
        {
            LocalizationKit.Instance.OnLangaugeChange.Invoke();
        }
    }



    
    public void OnPointerClick(PointerEventData eventData)
    {
        arrowShowCase.sprite = openArrow;
        arrowShowCase.rectTransform.sizeDelta = new Vector2(8, 10);
        PlayerActions.Instance.AddPausedAction(ControlActions.MenuReturn);
    }
    public void OnCloseDropDown()
    {
        arrowShowCase.sprite = closedArrow;
        arrowShowCase.rectTransform.sizeDelta = new Vector2(9, 8);
        PlayerActions.Instance.RemovePausedAction(ControlActions.MenuReturn);

    }
}
