using UnityEngine;

/// <summary>
/// The items the spellbook and the rune shop show, under Resources "Items/Shop": the prices of the runes the shop sells
/// and two arch spells. Their ids are their own: the full set of
/// arch spells (another topic) replaces these when it lands.
/// </summary>
static partial class HostAssets
{
	/// <summary>Registers the items and sets the prices of the runes the shop sells (made with the boot scene, as the spells).</summary>
	static void ShopItems()
	{
		foreach (var (rune, cost) in new[] { ("Intensify", 25), ("Contagious", 40), ("Frostbite", 30), ("Homing", 35) })
			Resources.Load<Rune>("Items/Runes/" + rune).Set("costInShop", cost);
		ShopArchSpell("Scorchingtornado", SpellElement.Fire, TextMarker.ScorchingtornadoName, TextMarker.ScorchingtornadoDesc);
		ShopArchSpell("ForcePull", SpellElement.Arcane, TextMarker.ForcePullName, TextMarker.ForcePullDesc);
	}

	static T ShopItem<T>(string name, TextMarker mark, TextMarker description) where T : DescriptionItem
	{
		var item = So<T>(name).Set("id", "shop-" + name).Set("nameOfItem", mark).Set("descriptionOfItem", description).Set("icon", Placeholder.Sprite(name + "Icon"));
		EngineHost.RegisterAsset("Items/Shop/" + name, item);
		return item;
	}

	static void ShopArchSpell(string name, SpellElement element, TextMarker mark, TextMarker description) =>
		ShopItem<ArchSpellItem>(name, mark, description).Set("element", element);
}
