/*
 * Ashbel's casting evaluator skips evaluation entirely. On entry it limits the rigidbody
 * constraints to rotation, deactivates itself as an additive state, and sends the enemy to
 * movement.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AshbelEvaluator", menuName = "States/AshbelEvaluator", order = 1)]
public class AshbelEvaluator : BossCastingEvaluator
{
    public static AshbelEvaluator Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        user.MachineInstance.DeactivateAdditiveState(user, this);
        user.MachineInstance.ChangeState<EnemyMovement>(user);
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
