/// <summary>
/// Three pierce progress states, 0 to 2; None is the default.
/// </summary>
public enum PierceState
{
	None,
	Pierced,
	DoneLastPierce
}
