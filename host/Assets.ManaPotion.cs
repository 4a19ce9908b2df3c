/// <summary>PlayerInfo's mana potion: the stats page reads its strength.</summary>
static partial class HostAssets
{
	static Potion ManaPotion() => So<Potion>("ManaPotion").Set("consumeEffectPercentage", 50).Set("type", PotType.ManaPotion);
}
