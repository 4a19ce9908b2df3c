/*
 * Ally death state. On entry it hides the health bar, removes the ally from the game manager,
 * starts the fade-out and the death animation, turns off collision, freezes the rigidbody, and
 * removes the ally's transform from the pathfinding targets of every arena enemy. Execute counts
 * the death timer down and despawns the ally's pooled spell object once it runs out.
 */
using UnityEngine;
using System.Linq;
using Pathfinding;

[CreateAssetMenu(fileName = "AllyDeath", menuName = "States/AllyDeath", order = 1)]
public class AllyDeath : AllyStates
{
    public static AllyDeath Instance { get; private set; }

    [SerializeField] private string stateName = "AllyDeath";

    public override void Enter(Ally user)
    {
        user.HealthBar.gameObject.SetActive(false);
        UnitySingleton<GameManager>.Instance.RemoveAlly(user);

        // The fade-out timer and the despawn countdown both start from DeathAnimationTime.
        user.FadeOut.Timer = user.MyInfo.DeathAnimationTime;
        user.FadeOut.enabled = true;
        if (user.Anim)
        {
            user.Anim.speed = 1;
            user.Anim.Play("DeathRight");
        }
        
        user.Collider.enabled = false;
        user.DeathAnimationTimer = user.MyInfo.DeathAnimationTime;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        // Without this removal, enemies would keep pathing toward the dead ally's transform.
        foreach(Enemy enemy in UnitySingleton<GameManager>.Instance.EnemiesInArena)
        {
            if (enemy.AIPath.targets.Contains(user.transform))
            {
                enemy.AIPath.targets.Remove(user.transform);
            }
        }
    }

    public override void Execute(Ally user)
    {
        user.DeathAnimationTimer -= Time.deltaTime;
        if (user.DeathAnimationTimer <= 0)
        {
            UnityObjectPool.Despawn(user.SpellObject);
        }
    }

    public override void Exit(Ally user)
    {
        
    }

    /// <summary>
    /// The only way out of death is a transition to the spawn state; any other requested state is
    /// refused.
    /// </summary>
    public override bool IsReadyToExit(Ally user, State targetState)
    {
        if (targetState == AlllySpawn.Instance)
            return true;

        return false;
    }

    public override void SetStateType()
    {
        StateType = typeof(AllyDeath);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
