/*
 * As the last tutorial step, after two seconds of unscaled time it re-enables the EventSystem that
 * SelectSpellsTut turned off, then selects and clicks the first SpellBarItem button under the
 * player UI and disables itself.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectSomethingInSpellbar : MonoBehaviour
{
    private EventSystem system;

    public void Init(EventSystem system)
    {
        this.system = system;
    }

    private float waitTime = 2f;

    void Update()
    {

        waitTime -= Time.unscaledDeltaTime;
        if (waitTime <= 0)
        {
            system.enabled = true;
            Button selectable = GameManager.Player.PlayerUI.GetComponentInChildren<SpellBarItem>().GetComponentInChildren<Button>();
            selectable.Select();
            selectable.onClick.Invoke();
            enabled = false;
        }
    }
}
