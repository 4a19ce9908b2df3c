using UnityEngine;

/// <summary>
/// class for enabling the spellbook when you fisrt talk to the Healer
/// </summary>
public class SpellBookEnabler : MonoBehaviour
{
    [SerializeField]
    private GameObject _statsScreen = null;
    [SerializeField]
    private Interactable interactable;

    /// <summary>
    /// Turning the interactable off while the screen is open stops it from being triggered again.
    /// Enabling this component starts the Update check that turns it back on.
    /// </summary>
    public void OpenSpellBook()
    {
        _statsScreen.SetActive(true);
        interactable.enabled = false;
        enabled = true;
    }

    /// <summary>
    /// Runs only while enabled. It disables itself once the screen closes, so the check is not
    /// repeated every frame.
    /// </summary>
    private void Update()
    {
        // When the stats screen gets disables (from click) make sure interactable gets to work again.
        if (!_statsScreen.activeSelf)
        {
            interactable.enabled = true;
            enabled = false;
        }
    }
}
