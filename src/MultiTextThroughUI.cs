/*
 * Builds a Text component's contents from several localized entries, one per line, and rebuilds
 * them whenever the language changes. Placeholders are then replaced with the key bindings for the
 * selected keyboard layout: the QWERTY wording, or the ZQSD wording for any other selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class MultiTextThroughUI : MonoBehaviour
{
    [SerializeField]
    private TextMarker[] marks;

    private Text text;

    private void Awake()
    {
        text = GetComponent<Text>();
    }

    void Start()
    {
        // Registers for language changes only when a Text was found.
        if (text != null)
        {
            LocalizationKit.Instance.OnLangaugeChange += GetText;
            GetText();
        }
    }

    private void GetText()
    {
        if (text != null)
        {
            text.text = string.Empty;
            for (int i = 0; i < marks.Length; i++)
            {
                // Each entry is followed by a newline, so the text ends with one.
                text.text += LocalizationKit.Instance[marks[i]] + "\n";
            }
            text.text = ReplacePlaceholders(text.text);
        }
    }

    private string ReplacePlaceholders(string text)
    {
        // Any selection other than QWERTY falls through to the ZQSD wording, with A for health.
        if (LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.QWERTY)
        {
            return text
                .Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.WASDKeyBoard])
                .Replace("{PotionConsume}", LocalizationKit.Instance[TextMarker.PotionConsumeButtonsNonFrench])
                .Replace("{HealthConsume}", "Q")
                .Replace("{ManaConsume}", "E");
        }
        return text.Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.ZQSDKeyboard])
            .Replace("{PotionConsume}", LocalizationKit.Instance[TextMarker.PotionConsumeButtonsFrench])
            .Replace("{HealthConsume}", "A")
            .Replace("{ManaConsume}", "E"); 
    }
}
