/*
 * Shows or hides the highlight arrow for a spell slot, and only while the game is paused. The slot
 * component is fetched from slotHolder the first time it is needed. The arrow changes only when
 * that slot has a controller that is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIHighlightedArrowHandling : MonoBehaviour
{
    [SerializeField]
    private Image arrow;

    [SerializeField]
    private Image slotHolder;

    private SlotForSpell slot;

    public void Activate()
    {
        if (GameManager.Instance.Paused)
        {
            if (slot == null)
            {
                slot = slotHolder.GetComponent<SlotForSpell>();
            }

            if (slot.controller != null && slot.controller.enabled)
            {

                arrow.enabled = true;
                this.gameObject.SetActive(true);


            }
        }


    }

    public void Deactivate()
    {
        // Skipped while the application is closing, and outside pause.
        if (!Singleton.IsApplicationClosing && GameManager.Instance.Paused)
        {
            if(slot == null)
            {
                slot = slotHolder.GetComponent<SpellSlot>();
            }
            if(slot.controller != null && slot.controller.enabled)
            {
                
                arrow.enabled = false;
                this.gameObject.SetActive(false);

            }
            else
            {
                // Without an enabled controller, the object is hidden but arrow.enabled keeps its
                // last value.
                this.gameObject.SetActive(false);
            }
        }
    }
}
