/*
 * Fills a Unity Dropdown either with screen resolutions or with localized language names,
 * depending on dropDownType, and applies the user's choice through SetResolution or SetLanguage.
 * Start builds dropdownElements as the option texts and keeps supported or allLanguages as the
 * list an option index is looked up in. Start also gives the linked ToggleCamShake a reference
 * back to this component, and SetResolution calls it for the last resolution option. The pointer
 * and close handlers swap the arrow sprite and its size.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

public class DropDownHandling : MonoBehaviour, IPointerClickHandler
{
    [SerializeField]
    private Text label;
    [SerializeField]
    private Dropdown dropdown;
    [SerializeField]
    private DropDownType dropDownType;

    [SerializeField]
    private Sprite openArrow;
    [SerializeField]
    private Sprite closedArrow;
    [SerializeField]
    private Image arrowShowCase;

    [SerializeField] private ToggleCamShake fullscreenHandler;

    private Selectable sel;

    private List<string> dropdownElements = new List<string>();
    private List<Resolution> supported = new List<Resolution>();

    private List<Languages> allLanguages = new List<Languages>();

    /// <summary>
    /// Index of the resolution option last chosen, or the one found at start.
    /// </summary>
    internal int ActiveResIndex;
    
    internal int DropElements
    {
        get
        {
            return dropdownElements.Count;
        }
    }

    // Use this for initialization
    void Start()
    {
        if (fullscreenHandler != null)
        {
            fullscreenHandler.handlerForResolutions = this;
        }

        // Only the last six entries of Screen.resolutions are kept; with fewer than six, all are
        // kept.
        var res = Screen.resolutions;
        for (int i = 0; i < res.Length; i++)
        {
            if (i >= res.Length - 6)
            {
                supported.Add(res[i]);
            }
        }

        switch (dropDownType)
        {
            case DropDownType.Resolution:
                for (int i = 0; i < supported.Count; i++)
                {
                    var str = supported[i].ToString();
                    // Each option's text is the resolution's text minus its last seven characters;
                    // when a trimmed text repeats, the supported entry at the earlier matching
                    // position is removed and i is stepped back so the entry that shifted into
                    // place is not skipped.
                    str = str.Substring(0, str.Length - 7);
                    if (!dropdownElements.Contains(str))
                    {
                        dropdownElements.Add(str);
                    }
                    else { supported.RemoveAt(dropdownElements.IndexOf(str)); i--; }
                }
                dropdown.ClearOptions();
                dropdown.AddOptions(dropdownElements);
                dropdown.onValueChanged.AddListener(SetResolution);
                var current = Screen.currentResolution.ToString();
                current = current.Remove(current.Length - 7);
                // IndexOf gives -1 when the trimmed current resolution is not among the kept
                // options.
                var id = dropdownElements.IndexOf(current);
                dropdown.value = id;
                ActiveResIndex = dropdown.value;
                break;
            case DropDownType.Language:
                supported.Clear();
                foreach (Languages lang in System.Enum.GetValues(typeof(Languages)))
                {
                    allLanguages.Add(lang);
                    // Each Languages value is looked up through the TextMarker member of the same
                    // name, so allLanguages[k] is the language shown as option k; Enum.Parse
                    // throws if no such member exists.
                    dropdownElements.Add(LocalizationKit.Instance[(TextMarker)System.Enum.Parse(typeof(TextMarker), lang.ToString())]);
                }
                dropdown.ClearOptions();
                dropdown.AddOptions(dropdownElements);

                dropdown.onValueChanged.AddListener(SetLanguage);
                // The starting option is the one whose text equals the chosen language's localized
                // name; Find gives null and IndexOf -1 when none matches.
                dropdown.value = dropdownElements.IndexOf(dropdownElements.Find(s => s == LocalizationKit.Instance[(TextMarker)System.Enum.Parse(typeof(TextMarker), LocalizationKit.Instance.ChosenLanguage.ToString())]));
                break;
        }
    }

    private void SetLanguage(int arg0)
    {
        LocalizationKit.Instance.OnLanguageChanges(allLanguages[arg0]);
        label.text = LocalizationKit.Instance[(TextMarker)System.Enum.Parse(typeof(TextMarker), LocalizationKit.Instance.ChosenLanguage.ToString())];
    }

    public void SetResolution(int arg0)
    {
        ActiveResIndex = arg0;
        // Choosing the last option with a handler present calls CamShake(true) and forces
        // fullscreen; any other option keeps the current fullscreen state.
        if (arg0 == supported.Count - 1 && fullscreenHandler != null)
        {
            fullscreenHandler.CamShake(true);
            Screen.SetResolution(supported[arg0].width, supported[arg0].height, true, supported[arg0].refreshRate);
        }
        else
        {
            Screen.SetResolution(supported[arg0].width, supported[arg0].height, Screen.fullScreen, supported[arg0].refreshRate);
        }
        // The full, untrimmed resolution text is what gets stored.
        LocalizationKit.Instance.ChosenResolution = supported[arg0].ToString();
        dropdown.value = arg0;
    }

    public void OnPointerClick(PointerEventData eventData)
    {
        arrowShowCase.sprite = openArrow;
        arrowShowCase.rectTransform.sizeDelta = new Vector2(8, 10);
    }

    public void OnCloseDropDown()
    {
        arrowShowCase.sprite = closedArrow;
        arrowShowCase.rectTransform.sizeDelta = new Vector2(9, 8);
    }
}
