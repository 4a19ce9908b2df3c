/// <summary>
/// Generic type for all Player states.
/// </summary>
public abstract class PlayerStates : StateGeneric<Player>
{
    /// <summary>
    /// Empty defaults let player states override only the hooks they use. IsReadyToExit stays
    /// abstract.
    /// </summary>
    public override void Enter(Player user) { }

    public override void Execute(Player user) { }

    public override void Exit(Player user) { }
}
