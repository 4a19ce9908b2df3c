/// <summary>
/// Six pickup kinds, implicitly numbered 0 to 5 starting at HealthPot.
/// </summary>
public enum PickUpItem
	{
		HealthPot,
		ManaPot,
		ExpBook,
		StoryObject,
		GoodChest,
		BadChest
	}
