/*
 * Runs the Neve boss's scripted fog phase and its later enemy phase. On a normal entry it queues
 * one cloned cast per configured spawn position. Execute fires each cast when its delay runs out
 * and keeps the spawned spells in fogs. Once every cast has fired, it hands off to
 * BossCastingEvaluator. An entry with enterCount at 1 while the boss is alive switches to phase
 * two: fogs are destroyed, child objects are shown, enemies spawn and BossCheckForOneEnemy starts.
 * Exit in that phase hides the children again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "NeveScriptedCast", menuName = "States/NeveScriptedCast", order = 1)]
public class NeveScriptedCast : ScriptedBossCast
{
    public static NeveScriptedCast Instance { get; private set; }
    /// <summary>
    /// Spells spawned by the fog casts; entries can already be destroyed, so each cleanup checks
    /// for null before calling Destroy.
    /// </summary>
    [NonSerialized] List<EnemySpell> fogs = new List<EnemySpell>();

    public override void ResetValues()
    {
        base.ResetValues();

        for (int i = 0; i < fogs.Count; i++)
        {
            if (fogs[i] != null)
            {
                Destroy(fogs[i].gameObject);
            }
        }

        fogs.Clear();
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void Enter(Enemy user)
    {
        // Phase-two branch: moving enterCount to 2 also stops Execute's fog logic and makes
        // IsReadyToExit return true.
        if (enterCount == 1 && user.CurrentHealth > 0)
        {
            enterCount++;

            for (int i = 0; i < fogs.Count; i++)
            {
                if (fogs[i] != null)
                {
                    Destroy(fogs[i].gameObject);
                }
            }
            fogs.Clear();

            foreach (Transform children in user.transform)
            {
                children.gameObject.SetActive(true);
            }

            user.DisableAllAdditiveStates();
            SpawnEnemies();
            user.MachineInstance.ActivateAdditiveState(user, BossCheckForOneEnemy.Instance);
            return;
        }

        base.Enter(user);

        // The delay is i / 5 in integer division, so positions 0 to 4 fire at once, 5 to 9 after
        // one second, and so on.
        for (int i = 0; i < positionsForScriptedEffects[enterCount - 1].SpawnPositions.Length; i++)
        {
            castTimers.Add(castsForScriptedEffect[enterCount - 1].Clone(), (i / 5));
        }
    }

    public override void Execute(Enemy user)
    {
        if (enterCount < 2)
        {
            // Keeps the effect sprite one sorting step behind the boss.
            spriter.sortingOrder = user.SpriteRenderer.sortingOrder - 1;

            for (int i = 0; i < castTimers.Keys.Count; i++)
            {
                // The key's index i also picks SpawnPositions[i] below.
                SpellCast cast = castTimers.Keys.ElementAt(i);
                castTimers[cast] -= Time.deltaTime;

                if (castTimers[cast] <= 0)
                {
                    castsCount++;
                    Vector2 pos = positionsForScriptedEffects[enterCount - 1].SpawnPositions[i];

                    // A zero position means the player's current spot. Either way, a random offset
                    // of up to spawnPointOffset on each axis is added.
                    if (pos == Vector2.zero)
                    {
                        pos = GameManager.Player.transform.Pos2D();
                    }

                    fogs.Add(cast.CastSpell(user.transform.Pos2D(), pos + new Vector2(UnityEngine.Random.Range(-spawnPointOffset, spawnPointOffset), UnityEngine.Random.Range(-spawnPointOffset, spawnPointOffset)), user, null, false));
                    // Infinity stops this cast from firing again, while castsCount has already
                    // counted it once.
                    castTimers[cast] = Mathf.Infinity;
                }
            }

            // All casts have fired once castsCount reaches the number of queued casts.
            if (castsCount >= castTimers.Count)
            {
                user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
                user.MachineInstance.ActivateAdditiveState<BossCastingEvaluator>(user);
            }
        }
    }

    public override void Exit(Enemy user)
    {
        base.Exit(user);

        if (enterCount == 2)
        {
            user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;

            foreach (Transform children in user.transform)
            {
                children.gameObject.SetActive(false);
            }
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if (enterCount == 2)
        {
            return true;
        }
        return base.IsReadyToExit(user, targetState);
    }
}
