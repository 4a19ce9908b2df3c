/*
 * Special attack that plays the cast animation and waits time seconds. It then calls Pulse once on
 * every live orb in ParthaxOrbSpawn.Instance.OrbsActive.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxOrbPulse", menuName = "States/ParthaxOrbPulse", order = 1)]
public class ParthaxOrbPulse : EnemySpecialAttack
{
    [SerializeField] float time = 0.8f;
    float timer;
    bool casted;

    public static ParthaxOrbPulse Instance { get; private set; }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Exit waits for the pulse delay, except toward the spawn, death and talk states, which
        // can interrupt at any moment.
        return timer <= 0
            || targetState == BossSpawn.Instance
            || targetState == BossDeath.Instance
            || targetState == ParthaxTalk.Instance;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void Enter(Enemy user)
    {
        timer = time;
        casted = false;
        user.Anim.Play("CastTrapStrike");
    }

    public override void Execute(Enemy user)
    {
        timer -= Time.deltaTime;

        // casted limits the pulse to one round per entry, because the timer stays at or below zero
        // afterwards.
        if (timer <= 0 && !casted)
        {
            for (int i = 0; i < ParthaxOrbSpawn.Instance.OrbsActive.Count; i++)
            {
                if (ParthaxOrbSpawn.Instance.OrbsActive[i] != null)
                {
                    ParthaxOrbSpawn.Instance.OrbsActive[i].Pulse();
                }
            }

            casted = true;
        }
    }
}
