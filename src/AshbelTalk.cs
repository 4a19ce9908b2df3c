/*
 * Ashbel's talk state. GoToScriptedCast clears the boss-talking flag at once and installs a
 * per-frame action that, after 1.5 seconds, removes itself and switches the enemy to the scripted
 * boss cast.
 */
using UnityEngine;
using Action = System.Action;

[CreateAssetMenu(fileName = "AshbelTalk", menuName = "States/AshbelTalk", order = 1)]
public class AshbelTalk : BossTalk
{
    public static AshbelTalk Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public void GoToScriptedCast()
    {
        actionTimer = 1.5f;
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;
        workAction = (Enemy e) =>
        {
            actionTimer -= Time.deltaTime;
            if (actionTimer <= 0)
            {
                // workAction is cleared before the change so the transition cannot fire a second
                // time.
                workAction = null;
                e.MachineInstance.ChangeState<ScriptedBossCast>(e);
            }
        };
    }
}
