/*
 * A button for one spell composition slot: Init stores the slot index and a callback that OnClick
 * calls with that index, and the border image marks it active or inactive.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class SpellCompositionButton : MonoBehaviour {

    [SerializeField]
    private Text testText;

    [SerializeField]
    private Image border;

    [SerializeField]
    private Image spellImage;

    private int targetSlot;
    private Action<int> onClick;

    public void Init(int targetSlot, Action<int> onClick, Sprite spellImage)
    {
        this.targetSlot = targetSlot;
        transform.localScale = new Vector3(1, 1, 1);
        this.onClick = onClick;
        this.spellImage.sprite = spellImage;
    }

    public void ActiveButton()
    {
        border.enabled = true;
    }

    public void InActiveButton()
    {
        border.enabled = false;
    }

    public void OnClick()
    {
        // Throws if clicked before Init has set onClick.
        onClick(targetSlot);

    }
}
