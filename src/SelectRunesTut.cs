/*
 * Runs as the second tutorial step, enabled by SelectSpellsTut. For two seconds of unscaled time
 * it holds WaitForSeceonds at infinity, then clicks the runes button, re-enables the controller
 * spellbook buttons, sets the wait to 0 and disables itself, which hands the EventSystem to
 * SelectSomethingInSpellbar and enables it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class SelectRunesTut : MonoBehaviour
{
    [SerializeField]
    private SelectSomethingInSpellbar tutSelect = null;
    private EventSystem system;

    public void Init(EventSystem system)
    {
        this.system = system;
    }

    private void OnDisable()
    {
        tutSelect.Init(system);
        tutSelect.enabled = true;
    }

    private float waitTime = 2f;

    void Update()
    {
        waitTime -= Time.unscaledDeltaTime;
        if (waitTime <= 0)
        {
            GameManager.Player.PlayerUI.RunesButton.onClick.Invoke();
            GameManager.Player.PlayerUI.buttonsForControllerSpellbook.enabled = true;
            PlayerActions.Instance.WaitForSeceonds = 0;
            enabled = false;
        }
        else
        {
            PlayerActions.Instance.WaitForSeceonds = float.PositiveInfinity;
        }
    }
}
