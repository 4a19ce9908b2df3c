/*
 * Runs as the first tutorial step. Enabling it paints the spell button in its highlighted colour,
 * saving the normal one, and turns off the current EventSystem so the player cannot navigate. Each
 * frame it holds WaitForSeceonds at infinity, and after 1.25 seconds of unscaled time, which also
 * passes while paused, it clicks the spell button and disables itself. Disabling restores the
 * colour and hands the EventSystem to SelectRunesTut.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectSpellsTut : MonoBehaviour
{
    [SerializeField]
    private SelectRunesTut selectRunes = null;
    private EventSystem system;
    private Color nCol;

    private void OnEnable()
    {
        nCol = GameManager.Player.PlayerUI.SpellButton.colors.normalColor;
        ColorBlock col = GameManager.Player.PlayerUI.SpellButton.colors;
        col.normalColor = col.highlightedColor;
        GameManager.Player.PlayerUI.SpellButton.colors = col;
        system = EventSystem.current;
        system.enabled = false;
    }

    private void OnDisable()
    {
        ColorBlock col = GameManager.Player.PlayerUI.SpellButton.colors;
        col.normalColor = nCol;
        GameManager.Player.PlayerUI.SpellButton.colors = col;
        selectRunes.Init(system);
        selectRunes.enabled = true;
    }

    private float waitTime = 1.25f;
    void Update()
    {
        PlayerActions.Instance.WaitForSeceonds = float.PositiveInfinity;
        waitTime -= Time.unscaledDeltaTime;
        if (waitTime <= 0)
        {
            GameManager.Player.PlayerUI.SpellButton.onClick.Invoke();
            enabled = false;
        }
    }
}
