/*
 * Scripted cast sequence for Ashbel, driven by enterCount from ScriptedBossCast. On the first two
 * entries it raises AshbelCast's magma-shot index, runs the base entry, and queues clones of the
 * scripted effect cast, one per spawn position. On a later entry, if the boss is still alive, it
 * spawns enemies, casts the last spell in the list, and activates the one-enemy check. While
 * enterCount is below 3, Execute repeats the spell for the current stage at its casting-time
 * interval.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "AshbelScriptedCast", menuName = "States/AshbelScriptedCast", order = 1)]
public class AshbelScriptedCast : ScriptedBossCast
{
    public static AshbelScriptedCast Instance { get; private set; }

    [SerializeField]
    List<SpellCast> cast = default;

    float waitTimer;
    internal EnemySpell ArchSpell;

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void Enter(Enemy user)
    {
        if (enterCount < 2)
        {
            AshbelCast.Instance.ScriptedCastCount++;
            base.Enter(user);
            // Indexing with enterCount - 1 needs enterCount to be at least 1 after base.Enter.
            for (int i = 0; i < positionsForScriptedEffects[enterCount - 1].SpawnPositions.Length; i++)
            {
                // The delays run 0, 0.25, 0.5 and so on, so four spawn positions start between 0
                // and 0.75 seconds.
                castTimers.Add(castsForScriptedEffect[enterCount - 1].Clone(), i / 4f);
            }
        }
        else if(user.CurrentHealth > 0)
        {
            SpawnEnemies();
            enterCount++;
            ArchSpell = cast[cast.Count - 1].CastSpell(user.transform.position, GameManager.Player.transform.position, user, user.transform);
            user.MachineInstance.ActivateAdditiveState(user, BossCheckForOneEnemy.Instance);
        }

    }

    public override void Execute(Enemy user)
    {
        if (enterCount < 3)
        {
            user.Anim.Play("CastTrapStrike");
            base.Execute(user);

            waitTimer -= Time.deltaTime;
            // The check enterCount < cast.Count keeps the index enterCount - 1 in range, e.g. with
            // three casts, stages 1 and 2 use cast[0] and cast[1].
            if (waitTimer <= 0 && enterCount < cast.Count)
            {
                waitTimer = cast[enterCount - 1].CastingTime;
                cast[enterCount - 1].CastSpell(user.transform.position, GameManager.Player.transform.position, user, user.transform);
            }
        }
    }

    public override void Exit(Enemy user)
    {
        // Exit doubles the animation speed and ends immunity; cf1 and cf2 are destroyed only when
        // both are present.
        user.Anim.speed *= 2f;
        user.ImmuneTimer = 0;
        if(cf1 && cf2)
        {
            Destroy(cf1.gameObject);
            Destroy(cf2.gameObject);
        }
    }
}
