/*
 * Base for savable data assets that carry a localized name, a description and an icon.
 */
using UnityEngine;

public abstract class DescriptionItem : SavableObject {
    [SerializeField]
    private TextMarker nameOfItem;
    [SerializeField]
    private TextMarker descriptionOfItem;
    [SerializeField]
    private Sprite icon;

    public Sprite Icon {
        get {
            return icon;
        }

        set { icon = value; }
    }

    public TextMarker NameOfItem {
        get {
            return nameOfItem;
        }
    }

    /// <summary>
    /// Name and description keys are resolved through LocalizationKit on each read; NameOfItem
    /// gives the raw key instead.
    /// </summary>
    public string ItemName {
        get {
            return LocalizationKit.Instance[nameOfItem];
        }
    }

    public string Description{
        get {
            return LocalizationKit.Instance[descriptionOfItem];
        }
    }
}
