/*
 * Movement state that does nothing: Enter, Execute and Exit are empty and leaving is always
 * allowed. The state type and name come from EnemyMovement, since neither is overridden here.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DummyMovement", menuName = "States/DummyMovement", order = 1)]
public class DummyMovement : EnemyMovement
{
    public static DummyMovement Instance { get; private set; }

    public override void Enter(Enemy user)
    {
    }

    public override void Execute(Enemy user)
    {
    }

    public override void Exit(Enemy user)
    {
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    #region StateGeneric Methods

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
