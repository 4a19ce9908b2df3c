/// <summary>The potions PlayerInfo holds: the stats page reads their strength.</summary>
static partial class HostAssets
{
	public static PlayerInfo PlayerInfo() => So<PlayerInfo>("PlayerInfo")
		.Set("healthPotion", Potion("HealthPotion", PotType.HealthPotion))
		.Set("manaPotion", Potion("ManaPotion", PotType.ManaPotion));

	static Potion Potion(string name, PotType type) => So<Potion>(name).Set("type", type).Set("consumeEffectPercentage", 50);
}
