/*
 * Provides two talk-end actions for the Neve boss. Each clears BossIsTalking and installs a
 * workAction that counts 1.5 seconds down by frame time, then switches the boss to
 * ScriptedBossCast. ArchCast also moves the boss to the world origin first. Each action clears
 * workAction itself, so it stops once the switch happens.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NeveTalk", menuName = "States/NeveTalk", order = 1)]
public class NeveTalk : BossTalk
{
    public static NeveTalk Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public void FollowingFog()
    {
        actionTimer = 1.5f;
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;

        workAction = (Enemy e) => 
        {
            actionTimer -= Time.deltaTime;

            if (actionTimer <= 0)
            {
                workAction = null;
                e.MachineInstance.ChangeState<ScriptedBossCast>(e);
            }
        };
    }

    public void ArchCast()
    {
        actionTimer = 1.5f;
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;

        workAction = delegate (Enemy e)
        {
            actionTimer -= Time.deltaTime;

            if (actionTimer <= 0)
            {
                e.transform.position = Vector2.zero;
                workAction = null;
                e.MachineInstance.ChangeState<ScriptedBossCast>(e);
            }
        };
    }
}
