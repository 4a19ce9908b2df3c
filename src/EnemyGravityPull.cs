/*
 * Drags an enemy toward a point set from outside by a fixed step each frame, until a shared flag
 * says to stop. Enter clears the flag and zeroes the animator's direction. Execute moves the enemy
 * and returns it to movement once the flag is set.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyGravityPull", menuName = "States/EnemyGravityPull", order = 1)]
public class EnemyGravityPull : EnemyStatusStates
{
    /// <summary>
    /// One flag serves every enemy in this state, so Exit on any of them sets it true for all.
    /// </summary>
    public bool ReadyToExit { get; set; }
    [SerializeField] private float pullForce = 0.01f;

    public Vector2 PointOfGravity { get; set; }

    public static EnemyGravityPull Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        ReadyToExit = false;
        user.Anim.SetFloat("Vertical", 0);
        user.Anim.SetFloat("Horizontal", 0);
    }

    public override void Execute(Enemy user)
    {
        // The step is pullForce units per call and is not scaled by frame time: with the default
        // 0.01, 60 frames move the enemy at most 0.6 units.
        user.transform.position =
            Vector2.MoveTowards(user.transform.Pos2D(), PointOfGravity, pullForce);
        if(ReadyToExit)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
    }

    public override void Exit(Enemy user)
    {
        ReadyToExit = true;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if(targetState == EnemyDeath.Instance || ReadyToExit)
        {
            return true;
        }
        return false;
    }

    public override void SetStateType()
    {
        StateType = typeof(EnemyGravityPull);
    }

    public override State SetStateInstance()
    {
        Instance = this;

        return Instance;
    }
}
