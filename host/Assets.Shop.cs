using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items the spellbook and the rune shop show, under Resources "Items/Shop": four more projectile spells, the runes
/// the shop sells with their costs, the two potions (named as ShopButton compares them) and two arch spells. Their ids
/// are their own: the full sets of spells, runes and potions (other topics) replace these when they land.
/// </summary>
static partial class HostAssets
{
	/// <summary>Registers the items and returns the spells' rows for SpellInfoManager (made with the boot scene, as Fireball's).</summary>
	static List<ProjectileSpellObjectStats> ShopItems()
	{
		var stats = new List<ProjectileSpellObjectStats>
		{
			ShopSpell(SpellEnum.IceShards, SpellElement.Frost, TextMarker.IceShardsName, TextMarker.IceShardsDesc),
			ShopSpell(SpellEnum.StoneBarrage, SpellElement.Earth, TextMarker.StoneBarrageName, TextMarker.StoneBarrageDesc),
			ShopSpell(SpellEnum.BloodDart, SpellElement.Blood, TextMarker.BloodDartName, TextMarker.BloodDartDesc),
			ShopSpell(SpellEnum.MagmaShot, SpellElement.Fire, TextMarker.MagmaShotName, TextMarker.MagmaShotDesc),
		};
		ShopRune("Intensify", 25, SpellElement.Fire, SpellType.None, TextMarker.IntensifyName, TextMarker.IntensifyDesc, TextMarker.DebuffRune);
		ShopRune("Contagious", 40, SpellElement.Fire, SpellType.None, TextMarker.ContagiousName, TextMarker.ContagiousDesc, TextMarker.DebuffRune);
		ShopRune("Frostbite", 30, SpellElement.Frost, SpellType.None, TextMarker.FrostbiteName, TextMarker.FrostbiteDesc, TextMarker.DebuffRune);
		ShopRune("Homing", 35, SpellElement.None, SpellType.Projectile, TextMarker.HomingRuneName, TextMarker.HomingRuneDesc, TextMarker.ModifyingRune);
		ShopPotion("HealthPotion", PotType.HealthPotion, TextMarker.HealthPotName, TextMarker.HealthPotDesc);
		ShopPotion("ManaPotion", PotType.ManaPotion, TextMarker.ManaPotName, TextMarker.ManaPotDesc);
		ShopArchSpell("Scorchingtornado", SpellElement.Fire, TextMarker.ScorchingtornadoName, TextMarker.ScorchingtornadoDesc);
		ShopArchSpell("ForcePull", SpellElement.Arcane, TextMarker.ForcePullName, TextMarker.ForcePullDesc);
		return stats;
	}

	static T ShopItem<T>(string name, TextMarker mark, TextMarker description) where T : DescriptionItem
	{
		var item = So<T>(name).Set("id", "shop-" + name).Set("nameOfItem", mark).Set("descriptionOfItem", description).Set("icon", Placeholder.Sprite(name + "Icon"));
		EngineHost.RegisterAsset("Items/Shop/" + name, item);
		return item;
	}

	static ProjectileSpellObjectStats ShopSpell(SpellEnum spell, SpellElement element, TextMarker mark, TextMarker description)
	{
		var indicator = Build.Prefab(spell + "Indicator");
		indicator.Add<SpriteRenderer>().sprite = Placeholder.Sprite("ProjectileIndicator");
		ShopItem<Spell>(spell.ToString(), mark, description).Set("type", SpellType.Projectile).Set("element", element).Set("spellTypeCast", SpellCasting.Casting)
			.Set("spellPrefab", Build.Prefab(spell.ToString()).Add<ProjectileSpellObject>().Set("spell", spell))
			.Set("CastingIndicator", indicator.Add<PoolableObject>().Set("isIndicatingDirection", true));
		return new ProjectileSpellObjectStats().Set("spellName", spell.ToString()).Set("spell", spell).Set("damage", 10f).Set("resourceCost", 10)
			.Set("elements", new[] { element }).Set("channelingTime", 0.3f).Set("projectileCount", 1);
	}

	static void ShopRune(string name, int cost, SpellElement element, SpellType type, TextMarker mark, TextMarker description, TextMarker kind) =>
		ShopItem<Rune>(name, mark, description).Set("costInShop", cost).Set("requiredElement", element).Set("requiredType", type).Set("runeType", kind);

	static void ShopPotion(string name, PotType type, TextMarker mark, TextMarker description) =>
		ShopItem<Potion>(name, mark, description).Set("costInShop", 10).Set("type", type);

	static void ShopArchSpell(string name, SpellElement element, TextMarker mark, TextMarker description) =>
		ShopItem<ArchSpellItem>(name, mark, description).Set("element", element);
}
