using UnityEngine;

/// <summary>
/// The items the spellbook and the rune shop show, under Resources "Items/Shop": the prices of the runes the shop sells,
/// the two potions (named as ShopButton compares them) and two arch spells. Their ids are their own: the full sets of
/// potions and arch spells (other topics) replace these when they land.
/// </summary>
static partial class HostAssets
{
	/// <summary>Registers the items and sets the prices of the runes the shop sells (made with the boot scene, as the spells).</summary>
	static void ShopItems()
	{
		foreach (var (rune, cost) in new[] { ("Intensify", 25), ("Contagious", 40), ("Frostbite", 30), ("Homing", 35) })
			Resources.Load<Rune>("Items/Runes/" + rune).Set("costInShop", cost);
		ShopPotion("HealthPotion", PotType.HealthPotion, TextMarker.HealthPotName, TextMarker.HealthPotDesc);
		ShopPotion("ManaPotion", PotType.ManaPotion, TextMarker.ManaPotName, TextMarker.ManaPotDesc);
		ShopArchSpell("Scorchingtornado", SpellElement.Fire, TextMarker.ScorchingtornadoName, TextMarker.ScorchingtornadoDesc);
		ShopArchSpell("ForcePull", SpellElement.Arcane, TextMarker.ForcePullName, TextMarker.ForcePullDesc);
	}

	static T ShopItem<T>(string name, TextMarker mark, TextMarker description) where T : DescriptionItem
	{
		var item = So<T>(name).Set("id", "shop-" + name).Set("nameOfItem", mark).Set("descriptionOfItem", description).Set("icon", Placeholder.Sprite(name + "Icon"));
		EngineHost.RegisterAsset("Items/Shop/" + name, item);
		return item;
	}

	static void ShopPotion(string name, PotType type, TextMarker mark, TextMarker description) =>
		ShopItem<Potion>(name, mark, description).Set("costInShop", 10).Set("type", type);

	static void ShopArchSpell(string name, SpellElement element, TextMarker mark, TextMarker description) =>
		ShopItem<ArchSpellItem>(name, mark, description).Set("element", element);
}
