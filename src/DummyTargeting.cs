/*
 * Targeting state with no behaviour: every lifecycle method is empty and leaving is always
 * allowed. The only addition is the static Instance set by SetStateInstance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "DummyTargeting", menuName = "States/DummyTargeting", order = 1)]
public class DummyTargeting : EnemyTargeting
{
    #region Variables
    public static DummyTargeting Instance { get; private set; }
    #endregion

    #region State Methods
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
    #endregion

    #region StateGeneric Methods
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
