/// <summary>
/// Generic type for all Ally states.
/// </summary>
public abstract class AllyStates : StateGeneric<Ally>
{
    /// <summary>
    /// Empty defaults let ally states override only the hooks they use. IsReadyToExit stays
    /// abstract.
    /// </summary>
    public override void Enter(Ally user) { }

    public override void Execute(Ally user) { }

    public override void Exit(Ally user) { }
}
