/*
 * Defines an additive enemy state asset that does nothing per frame and never delays leaving. It
 * only supplies its display name, its type and the shared static instance that the state machine
 * asks for.
 */
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu(fileName = "ElymasElec", menuName = "States/ElymasElec", order = 1)]
public class ElymasElectricity : EnemyStates, IAdditiveState<Enemy>
{
    [SerializeField]
    private string stateName = "ElymasElec";

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Returns true for every target state, so leaving this state is never held back.
        return true;
    }

    public static ElymasElectricity Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void SetStateName()
    {
        // Taken from the serialized field, so each asset can set its own name in the inspector.
        StateName = stateName;
    }

    public override void SetStateType()
    {
        StateType = typeof(ElymasElectricity);
    }

    public override void Execute(Enemy user)
    {
    }
}
