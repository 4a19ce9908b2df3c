/*
 * Blood-pool phase of the Parthax boss. On entry while the boss is alive, it spawns enemies,
 * starts BossCheckForOneEnemy, sets pathfinding to chase the player and turns off the boss
 * collider. Exit waits until OutOfPool is true, except toward death or spawning states.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxScriptedCasr", menuName = "States/ParthaxScriptedCast", order = 1)]
public class ParthaxScriptedCast : ScriptedBossCast
{
    /// <summary>
    /// Cleared on Enter and in ResetValues; IsReadyToExit refuses ordinary exits while it is false.
    /// </summary>
    internal bool OutOfPool;
    public static ParthaxScriptedCast Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void ResetValues()
    {
        base.ResetValues();
        OutOfPool = false;
    }

    public override void Enter(Enemy user)
    {
        if (user.CurrentHealth > 0)
        {
            SpawnEnemies();
            OutOfPool = false;
            user.MachineInstance.ActivateAdditiveState(user, BossCheckForOneEnemy.Instance);
            user.AIPath.targets.Clear();
            user.AIPath.targets.Add(GameManager.Player.transform);
            user.AIPath.canMove = true;
            user.AIPath.canSearch = true;
            user.AIPath.speed = user.MyInfo.MoveSpeed;
            user.Collider2D.enabled = false;
        }
    }

    public override void Execute(Enemy user)
    {
        // Reapplied every frame so the speed and the rotation-only constraint hold for the whole
        // phase.
        user.AIPath.speed = user.MyInfo.MoveSpeed;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if (targetState.StateType == typeof(EnemyDeath) || targetState.StateType == typeof(EnemySpawning))
        {
            return true;
        }

        return OutOfPool;
    }
}
