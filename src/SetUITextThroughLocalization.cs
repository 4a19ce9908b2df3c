using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Sets the text of an UI text component through the localization kit
/// </summary>
[RequireComponent(typeof(Text))]
public class SetUITextThroughLocalization : MonoBehaviour
{
    /// <summary>
    /// the first element in text is deleted
    /// </summary>
    [SerializeField]
    bool first;

    /// <summary>
    /// appended elements are separated by a new line instead of a space
    /// </summary>
    [SerializeField]
    bool newLine = true;

    /// <summary>
    /// every element is puted in one text
    /// </summary>
    [SerializeField]
    bool plus;

    /// <summary>
    /// the element to be puted in the text
    /// </summary>
    [SerializeField]
    TextMarker mark;

    /// <summary>
    /// mark controller
    /// </summary>
    [SerializeField]
    TextMarker controllerMark;

    [SerializeField]
    bool dontChangeTextIfTextExists;
    [SerializeField]
    bool isLanguageInSettings;
    [SerializeField]
    OnTextSet _onStartingTextSet;
    /// <summary>
    /// the text component
    /// </summary>
    Text text;


    public void ChangeMark(TextMarker mark)
    {
        this.mark = mark;
        GetText();
    }


    /// <summary>
    /// gets the text component
    /// </summary>
    void Awake()
    {
        text = GetComponent<Text>();
    }


    /// <summary>
    /// subscribes in text localization notifications
    /// </summary>
    void Start()
    {
        LocalizationKit.Instance.OnLangaugeChange += GetText;

        if (isLanguageInSettings)
        {
            // Finds the entry whose text in any language equals the label's current text, so the
            // label must already hold a localized string; with no match, Find returns null and
            // reading Mark throws.
            mark = LocalizationKit.Instance.Text.Find(t => t.LanguagesText.Any(lt => lt.Text == text.text)).Mark;
        }

        GetText();
    }


    /// <summary>
    /// gets the text from localization kit
    /// </summary>
    void GetText()
    {
        // With dontChangeTextIfTextExists set, a label that already has text is left alone,
        // including on later language changes.
        if (text.text != string.Empty && dontChangeTextIfTextExists)
            return;

        if (first)
            text.text = string.Empty;

        // A set controllerMark takes precedence and always replaces the text, so plus and mark
        // have no effect then.
        if (controllerMark == TextMarker.None)
        {
            // Appending keeps any earlier text, so each call adds one more entry unless first
            // clears it beforehand.
            if (plus)
                text.text += LocalizationKit.Instance[mark] + (newLine ? "\n" : " ");
            else
                text.text = LocalizationKit.Instance[mark];
        }
        else
        {
            text.text = LocalizationKit.Instance[controllerMark];
        }

        // Placeholders are replaced after the text is built, so appended entries are covered too.
        text.text = ReplacePlaceholders(text.text);

        if (_onStartingTextSet != null)
            _onStartingTextSet.Invoke(text);
    }


    /// <summary>
    /// unsubscribes for notifications
    /// </summary>
    void OnDestroy()
    {
        // During application shutdown the singleton may already be gone, so the unsubscribe is
        // skipped then.
        if (!Singleton.IsApplicationClosing)
            LocalizationKit.Instance.OnLangaugeChange -= GetText;
    }

    public void Credits()
    {
        // Endings 0 to 3 all load the same scene; any other value leaves the scene unchanged.
        switch (PlayerInfo.Instance.Ending)
        {
            case 0:
                UnitySingleton<GameManager>.Instance.SceneTransition("SickFriend", true, 0.1f);
                break;
            case 1:
                UnitySingleton<GameManager>.Instance.SceneTransition("SickFriend", true, 0.1f);
                break;
            case 2:
                UnitySingleton<GameManager>.Instance.SceneTransition("SickFriend", true, 0.1f);
                break;
            case 3:
                UnitySingleton<GameManager>.Instance.SceneTransition("SickFriend", true, 0.1f);
                break;
            default:
                break;
        }
    }

    string ReplacePlaceholders(string text)
    {
        // Qwerty picks the WASD marker and Q for health, while any other layout picks ZQSD and A
        // for health; mana is E on both.
        return
            LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.QWERTY
                ? text
                    .Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.WASDKeyBoard])
                    .Replace("{PotionConsume}",
                        LocalizationKit.Instance[TextMarker.PotionConsumeButtonsNonFrench])
                    .Replace("{HealthConsume}", "Q")
                    .Replace("{ManaConsume}", "E")
                : text
                    .Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.ZQSDKeyboard])
                    .Replace("{PotionConsume}",
                        LocalizationKit.Instance[TextMarker.PotionConsumeButtonsFrench])
                    .Replace("{HealthConsume}", "A")
                    .Replace("{ManaConsume}", "E");
    }
}
