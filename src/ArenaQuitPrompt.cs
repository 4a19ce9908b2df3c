/*
 * Holds the quit prompt's three buttons, assigned in the Inspector and exposed read-only so other
 * code can attach click handlers. When the prompt is destroyed, it sets the player's spellbar
 * group back to full opacity.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaQuitPrompt : MonoBehaviour
{
    [SerializeField]
    private Button buttonMenu;

    [SerializeField]
    private Button buttonLobby;

    [SerializeField]
    private Button buttonClose;

    public Button ButtonMenu
    {
        get
        {
            return this.buttonMenu;
        }
    }

    public Button ButtonLobby
    {
        get
        {
            return this.buttonLobby;
        }
    }

    public Button ButtonClose
    {
        get
        {
            return this.buttonClose;
        }
    }

    private void OnDestroy()
    {
        Debug.Log("Destroying quit prompt");
        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
    }
}
