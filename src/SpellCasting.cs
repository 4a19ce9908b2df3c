/// <summary>
/// Cast phases None, Casting, Channeling, implicitly numbered 0 to 2.
/// </summary>
public enum SpellCasting
	{
		None,
		Casting,
		Channeling
	}
