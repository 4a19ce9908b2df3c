/*
 * A tooltip that shows one fixed text; Init stores the owner whose loss destroys the tooltip in
 * Tooltip.Update.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextTooltip : Tooltip
{
    [SerializeField]
    private Text textField;


    
    public void Init(GameObject owner, string textToShow)
    {
        this.owner = owner;
        this.textField.text = textToShow;


    }
    
}
