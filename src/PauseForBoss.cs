/*
 * Enemy state with no behaviour of its own. Enter, Execute and Exit pass straight to EnemyStates,
 * and exit is allowed toward any state, so it only holds the enemy and registers itself as
 * Instance.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PauseForBoss", menuName = "States/PauseForBoss", order = 1)]
public class PauseForBoss : EnemyStates
{
    [SerializeField] string stateName = "PauseForBoss";

    public static PauseForBoss Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        base.Execute(user);
    }

    public override void Exit(Enemy user)
    {
        base.Exit(user);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(PauseForBoss);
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
