/// <summary>
/// Two potion kinds; ManaPotion is 0, so it is the default.
/// </summary>
public enum PotType
	{
		ManaPotion,
		HealthPotion
	}
