/// <summary>
/// Defines what operator type that will be used by the Controller.
/// </summary>
/// <typeparam name="T">The type of the Machine Operator to control.</typeparam>
public abstract class StateControllerGeneric<T> : StateController where T : MachineOperator<T>
{
    /// <summary>
    /// Used to set the Controller type for use by the state machine operators.
    /// </summary>
    public override void SetControllerOperatorType()
    {
        // Records operator type T, the same type each StateGeneric<T> stores as its OperatorType.
        ControllerType = typeof(T);
    }
}
