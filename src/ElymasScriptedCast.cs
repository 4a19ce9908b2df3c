/*
 * Drives a scripted boss sequence whose behaviour depends on enterCount, read after the base
 * Enter. On the first two entries it queues clones of that entry's scripted cast, staggered by
 * spawn index. On the second entry it also queues hailstorm clones aimed at fixed offsets or at
 * the player, and Execute counts every timer down and fires each clone once. On later entries it
 * spawns enemies while the boss lives, activates the one-enemy check, and after archSpellCastTime
 * casts the arch spell once, keeping the result in ArchSpell.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "ElymasScriptedCast", menuName = "States/ElymasScriptedCast", order = 1)]
public class ElymasScriptedCast : ScriptedBossCast
{
    [SerializeField]
    private SpellCast hailStorm;

    [SerializeField]
    private SpellCast archSpell;

    [SerializeField]
    private SpellCast followingHailStorm;

    [SerializeField]
    private float archSpellCastTime = 2.2f;

    [SerializeField]
    private Vector2[] hailStormPositions;
    
    /// <summary>
    /// Maps each hailstorm clone to its remaining delay; Execute pairs the i-th key with
    /// hailStormPositions[i].
    /// </summary>
    Dictionary<SpellCast, float> hailStormTimers = new Dictionary<SpellCast, float>();

    private float archSpellCastTimer;

    internal EnemySpell ArchSpell;
    
    public static ElymasScriptedCast Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        // Reset on every entry so the arch spell countdown starts over each time.
        archSpellCastTimer = archSpellCastTime;

        base.Enter(user);

        if (enterCount < 3)
        {
            // enterCount values 1 and 2 select the scripted positions and casts through enterCount
            // - 1.
            for (var i = 0; i < positionsForScriptedEffects[enterCount - 1].SpawnPositions.Length; i++)
            {
                // Delays step by 0.2 s per spawn position: with 4 positions the clones fire at 0,
                // 0.2, 0.4 and 0.6 s.
                castTimers.Add(castsForScriptedEffect[enterCount - 1].Clone(), (float) i / 5);
            }

            if (enterCount == 2)
            {
                // Cleared before refilling so no clones from an earlier fill remain.
                hailStormTimers.Clear();

                for (var i = 0; i < hailStormPositions.Length; i++)
                {
                    // i / 3 is integer division, so the delay rises by 1 s every three hailstorms:
                    // i = 0 to 2 give 0, and i = 4 gives 1.
                    hailStormTimers.Add(hailStorm.Clone(), i / 3);
                }
            }
        }
        else
        {
            // Enemies are spawned and the check is activated only while the boss still has health.
            if (user.CurrentHealth > 0)
            {
                SpawnEnemies();
                user.MachineInstance.ActivateAdditiveState(user, BossCheckForOneEnemy.Instance);
            }
        }
    }

    public override void Execute(Enemy user)
    {
        if (enterCount < 3)
        {
            base.Execute(user);

            if (enterCount == 2)
            {
                for (var i = 0; i < hailStormTimers.Keys.Count; i++)
                {
                    // ElementAt walks the key collection by position, so the same index also picks
                    // the matching offset.
                    var spell = hailStormTimers.Keys.ElementAt(i);
                    hailStormTimers[spell] -= Time.deltaTime;
                    if (hailStormTimers[spell] <= 0)
                    {
                        castsCount++;
                        var offset = hailStormPositions[i];

                        // A zero offset means aim at the player's current position instead of at a
                        // fixed point.
                        if (offset == Vector2.zero)
                        {
                            offset = GameManager.Player.transform.Pos2D();
                        }
                    
                        // The target point is jittered by up to spawnPointOffset on each axis.
                        spell.CastSpell(user.transform.Pos2D(), offset  + new Vector2(Random.Range(-spawnPointOffset, spawnPointOffset), Random.Range(-spawnPointOffset, spawnPointOffset)), user, null, false);
                        // Setting the timer to infinity marks this clone as spent, so it never
                        // fires again.
                        hailStormTimers[spell] = float.PositiveInfinity;
                    }
                }
            }
        }
        else
        {
            archSpellCastTimer -= Time.deltaTime;
            if (archSpellCastTimer <= 0)
            {
                // Set to infinity first so the arch spell is cast only once per entry.
                archSpellCastTimer = float.PositiveInfinity;
                ArchSpell = archSpell.CastSpell(user.transform.position, Vector2.zero, user, user.transform, true);
            }    
        }
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
