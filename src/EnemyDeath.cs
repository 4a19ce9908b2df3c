/*
 * Handles an enemy's death in two stages. Enter stops the enemy, runs and drops any callbacks
 * registered for it, counts the defeat and plays the death animation. It also disables the
 * collider, freezes the rigidbody, clears attached children and ends the enemy's additive states.
 * Execute counts the death timer down. At zero it spawns coins, then either returns the enemy to
 * the pool and adds to the player's kill count, or, for a dummy, records it and destroys it.
 * Callbacks are stored per enemy in a dictionary and combined by delegate addition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "EnemyDeath", menuName = "States/EnemyDeath", order = 1)]
public class EnemyDeath : EnemyStatusStates
{
    /// <summary>
    /// Several actions registered for one enemy merge into one multicast delegate under that
    /// enemy's key.
    /// </summary>
    protected Dictionary<Enemy, Action<Enemy>> onDeathEnter = new Dictionary<Enemy, Action<Enemy>>();

    public static EnemyDeath Instance { get; private set; }

    public void AddOnDeathEnter(Enemy user, Action<Enemy> action)
    {
        if (!onDeathEnter.ContainsKey(user))
        {
            onDeathEnter.Add(user, action);
        }
        else
        {
            onDeathEnter[user] += action;
        }
    }

    public void RemoveOndeathAction(Enemy user, Action<Enemy> actionToRemove)
    {
        // Removal is skipped once the application is closing.
        if (!Singleton.IsApplicationClosing)
        {
            if (onDeathEnter.ContainsKey(user))
            {
                onDeathEnter[user] -= actionToRemove;
            }
        }
    }

    public void RemoveOnDeathEnter(Enemy user)
    {
        onDeathEnter.Remove(user);
    }

    public void ClearOnDeathEnter()
    {
        onDeathEnter.Clear();
    }

    public override void Enter(Enemy user)
    {
        user.Stop();

        if (onDeathEnter.ContainsKey(user))
        {
            // An entry whose actions were all removed holds null, so it is neither invoked nor
            // removed here.
            if (onDeathEnter[user] != null)
            {
                onDeathEnter[user](user);
                onDeathEnter.Remove(user);
            }
        }

        UnitySingleton<SteamAchievements>.Instance.UpdateStat("EnemyDefeat", 1);
        if (user.Anim)
        {
            user.Anim.speed = 1;
            user.Anim.Play("DeathRight");
        }
        user.GetComponent<Collider2D>().enabled = false;

        user.DeathAnimationTimer = user.MyInfo.DeathAnimationTime;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        // A polymorphed enemy skips the death animation: its timer starts at zero, so the next
        // Execute finishes it.
        if (user.Polymorphed)
        {
            user.DeathAnimationTimer = 0;
        }

        // Destroy any spell effects attached to the enemy
        foreach (Transform child in user.transform)
        {
            IPoolableUnityObject ipuo;
            // Pooled children go back to the pool and other children are destroyed, unless the
            // enemy lists them as kept.
            if ((ipuo = child.GetComponent<IPoolableUnityObject>()) != null)
            {
                if (!user.DontDestroyChildOnDeath.Contains(child.gameObject))
                {
                    UnityObjectPool.Despawn(ipuo);
                }
            }
            else
            {
                if (!user.DontDestroyChildOnDeath.Contains(child.gameObject))
                {
                    Destroy(child.gameObject);
                }
            }
        }

        user.DisableAllAdditiveStates();
    }

    public override void Execute(Enemy user)
    {
        user.DeathAnimationTimer = user.DeathAnimationTimer - Time.deltaTime;

        if (user.DeathAnimationTimer <= 0)
        {
            for (int i = 0; i < user.MyInfo.CoinsToSpawn; i++)
            {
                GameManager.ObjectBuilder.BuildCoin(user.transform.Pos2D());
            }
            // Dummy enemies are destroyed instead of pooled and are left out of the kill count.
            if (user.TargetMachine != MachineMarker.Dummy)
            {
                UnityObjectPool.Despawn(user);
                // Only kills not credited to an arch spell raise the player's count and refresh
                // the charge display.
                if (!user.AffectedByArchSpell)
                {
                    GameManager.Player.EnemiesKilled++;
                    GameManager.Player.PlayerUI.UpdateCharge();
                }
            }
            else
            {
                Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, user.name);
                Destroy(user.gameObject);
            }
        }
    }

    public override void Exit(Enemy user)
    {

    }

    public override void SetStateType()
    {
        StateType = typeof(EnemyDeath);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Death can only be left for the spawning state.
        if ((targetState.StateType == typeof(EnemySpawning)))
        {
            return true;
        }
        return false;
    }

    public override State SetStateInstance()
    {
        Instance = this;

        return Instance;
    }
}
