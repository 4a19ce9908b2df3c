/*
 * Special attack in which the enemy summons another enemy from the pool. Enter plays the animation
 * and sound, places a summoning circle and spawns the minion. If the pooled minion has not started
 * yet, a 0.2-second delay is stored per summoner, and Execute then spawns again from the pool.
 * Execute also counts down the special timers and returns to movement when the attack timer runs
 * out. Only stun or death can cut the state short.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

[CreateAssetMenu(fileName = "SurtrSummonSpecial", menuName = "States/SurtrSummonSpecial", order = 1)]
public class SurtrSummonSpecial : EnemySpecialAttack
{

    /// <summary>
    /// Keyed by summoner, so several enemies sharing this state asset each keep their own retry
    /// delay.
    /// </summary>
    private Dictionary<Enemy, float> spawnDelayIfSpawnNotStarted = new Dictionary<Enemy, float>();

    public static SurtrSummonSpecial Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.Anim.Play("Special");
        // The sound is skipped if its group is already playing, so several summoners do not stack
        // it.
        if (!MasterAudio.IsSoundGroupPlaying("Surtr_Pyromancer_SA_1")) MasterAudio.PlaySound("Surtr_Pyromancer_SA_1");
        FadeOut summonCircle = Object.Instantiate(user.SummoningRing, user.transform);
        // The circle is a child of the enemy and is shifted 0.18 left and 0.42 down from the
        // enemy's position.
        summonCircle.transform.position = user.transform.position - new Vector3(0.18f, 0.42f, 0f);
        // The circle's fade uses the attack timer left by the previous EnemySpecialAttack.Exit, so
        // both end together.
        summonCircle.Timer = user.SpecielAttackTimer;
        var spawnedEnemy = UnityObjectPool.Spawn(user.EnemyToSpawnForSpecial);
        // A minion that has not started yet keeps its sprite hidden, and a fresh spawn is tried
        // again 0.2 seconds later from Execute.
        if (!spawnedEnemy.started)
        {
            if (!spawnDelayIfSpawnNotStarted.ContainsKey(user))
            {
                spawnDelayIfSpawnNotStarted.Add(user, 0.2f);
            } else
            {
                spawnDelayIfSpawnNotStarted[user] = 0.2f;
            }
        } else
        {
            spawnedEnemy.SpriteRenderer.enabled = true;
        }
        if (spawnedEnemy.fadeIn != null) spawnedEnemy.fadeIn.enabled = true;
        // Base.Enter freezes position after the summon, so the summoner stands still for the whole
        // attack.
        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        if (spawnDelayIfSpawnNotStarted.ContainsKey(user))
        {
            spawnDelayIfSpawnNotStarted[user] -= Time.deltaTime;
            if (spawnDelayIfSpawnNotStarted[user] <= 0f)
            {
                // The entry is removed before spawning, so a second not-started spawn adds a fresh
                // 0.2-second entry, and the retry repeats every 0.2 seconds until a started
                // instance is returned.
                spawnDelayIfSpawnNotStarted.Remove(user);
                var spawnedEnemy = UnityObjectPool.Spawn(user.EnemyToSpawnForSpecial);
                if (!spawnedEnemy.started)
                {
                    if (!spawnDelayIfSpawnNotStarted.ContainsKey(user))
                    {
                        spawnDelayIfSpawnNotStarted.Add(user, 0.2f);
                    } else
                    {
                        spawnDelayIfSpawnNotStarted[user] = 0.2f;
                    }
                }
                else
                {
                    spawnedEnemy.SpriteRenderer.enabled = true;
                }
            }
        }
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;
        if (user.SpecielAttackTimer <= 0f)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if (targetState == EnemyStunned.Instance || targetState == EnemyDeath.Instance)
        {
            return true;
        }
        // Any other target must wait for the timer. For example, with a timer of 1.5, the state
        // holds for 1.5 seconds of frames.
        return user.SpecielAttackTimer <= 0f;
    }
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
