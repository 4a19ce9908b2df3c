/*
 * Additive evaluator that drives a boss's spell casting. Enter finds the BossCast among the
 * machine's allowed states and begins each of its casts. While the boss is not talking, Execute
 * counts the wait down and updates each cast. Once the wait is over, it asks BossCast to select a
 * spell and moves into that state on success; SelectCast writes the next wait back into
 * WaitingTime.
 */
using UnityEngine;

public abstract class BossCastingEvaluator : EnemyStates, IAdditiveState<Enemy>
{
    private BossCast bossCast;

    [SerializeField] private string stateName = "BossCastingEvaluator";

    [System.NonSerialized]
    internal float WaitingTime;

    public override void ResetValues()
    {
        WaitingTime = 0;
    }

    public override void Enter(Enemy user)
    {
        // The allowed states must include one whose StateType is BossCast; otherwise bossCast is
        // null and the loop below fails.
        bossCast = (BossCast)user.MachineInstance.AllowedStates.Find(s => s.StateType == typeof(BossCast));
        for (int i = 0; i < bossCast.casts.Count; i++)
        {
            bossCast.casts[i].Begin(user);
        }
    }

    public override void Execute(Enemy user)
    {
        if (!UnitySingleton<GameManager>.Instance.BossIsTalking)
        {
            WaitingTime -= Time.deltaTime;
            for(int i = 0; i < bossCast.casts.Count; i++)
            {
                bossCast.casts[i].Update();
            }
            // Because of short-circuiting, SelectCast runs, and WaitingTime is rewritten, only
            // after the wait has run out. On failure the wait becomes 0.01 seconds.
            if (WaitingTime <= 0 && bossCast.SelectCast(user, out WaitingTime))
            {
                user.MachineInstance.ChangeState(bossCast, user);
            }
        }
    }
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(BossCastingEvaluator);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }
}
