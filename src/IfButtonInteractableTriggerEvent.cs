/*
 * Turns a linked object on or off for a button, but only while the button is interactable and only
 * for the matching input source. InvokeForSelection acts only on gamepad input and
 * InvokeForPointer only on other input. Disabling this component always turns the object off.
 */
using UnityEngine;
using UnityEngine.UI;

public class IfButtonInteractableTriggerEvent : MonoBehaviour
{
    [SerializeField]
    private GameObject action;

    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>(); 
    }

    public void InvokeForSelection(bool active)
    {
        // The button is fetched here as well in case this is called before Awake.
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        if (button.interactable && PlayerActions.Instance.InputCameFromGamePad)
        {
            action.SetActive(active);
        }
    }

    public void InvokeForPointer(bool active)
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }
        if (button.interactable && !PlayerActions.Instance.InputCameFromGamePad)
        {
            action.SetActive(active);
        }
    }

    private void OnDisable()
    {
        action.SetActive(false);
    }
}
