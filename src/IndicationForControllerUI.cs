/*
 * Shows an indicator object while the event system has the button selected. The indicator is
 * hidden on deselect or when OnClick is called. Pointer enter and exit do nothing, so mouse hover
 * alone never shows it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class IndicationForControllerUI : MonoBehaviour, ISelectHandler, IDeselectHandler, IPointerEnterHandler, IPointerExitHandler
{
    [SerializeField]
    private GameObject indication;

    private Button button;

    private void Awake()
    {
        button = GetComponent<Button>();
    }

    public void OnDeselect(BaseEventData eventData)
    {
        indication.SetActive(false);
    }

    public void OnPointerEnter(PointerEventData eventData)
    {
    }

    public void OnPointerExit(PointerEventData eventData)
    {
    }

    public void OnSelect(BaseEventData eventData)
    {
        indication.SetActive(true);
    }

    public void OnClick()
    {
        indication.SetActive(false);
    }
}
