/// <summary>
/// The Core state behavior.
/// </summary>
/// <typeparam name="T">Type of Machine Operator</typeparam>
public abstract class StateGeneric<T> : State where T : MachineOperator<T>
{
    /// <summary>
    /// Defines what operator type that will be used by the state.
    /// </summary>
    public override void SetOperatorType()
    {
        // Ties the state to operator type T, the same type a StateControllerGeneric<T> stores as
        // ControllerType. The constraint T : MachineOperator<T> limits it to one operator class.
        OperatorType = typeof(T);
    }

    /// <summary>
    /// Called when state is initiated.
    /// </summary>
    /// <param name="user">Instance of State Machine Operator</param>
    public abstract void Enter(T user);

    /// <summary>
    /// Called when a state enters it's "Update"
    /// </summary>
    /// <param name="user">Instance of State Machine Operator</param>
    public abstract void Execute(T user);

    /// <summary>
    /// Called when a state exits immediately.
    /// </summary>
    /// <param name="user">Instance of State Machine Operator</param>
    public abstract void Exit(T user);

    /// <summary>
    /// The status check to exit a state.
    /// </summary>
    /// <param name="user">Instance of State Machine Operator.</param>
    /// <param name="targetState">The state that would like to enter ExitState.</param>
    /// <returns>Boolean of the Operator's readiness in changing states.</returns>
    public abstract bool IsReadyToExit(T user, State targetState);
}
