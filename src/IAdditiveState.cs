/// <summary>
/// A behaviour that runs beside the active state of a MachineOperator; several can run at once.
/// </summary>
/// <typeparam name="T">Type of Machine Operator</typeparam>
public interface IAdditiveState<T> where T : MachineOperator<T>
{
    void Enter(T user);

    void Execute(T user);

    void Exit(T user);
}
