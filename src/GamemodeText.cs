/*
 * Fills the three game mode description labels with localized text each time the object is
 * enabled, so they are refreshed on every enable.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameModeText : MonoBehaviour {
    [SerializeField] Text hardcoreText;
    [SerializeField] Text normalText;
    [SerializeField] Text _easyTextDesc;

    void OnEnable() {
        _easyTextDesc.text = LocalizationKit.Instance[TextMarker.GameModeEasyDesc];
        normalText.text = LocalizationKit.Instance[TextMarker.GameModeNormalDesc];
        hardcoreText.text = LocalizationKit.Instance[TextMarker.GameModeHardcoreDesc];
    }
}
