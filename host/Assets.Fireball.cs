using UnityEngine;

/// <summary>Fireball, the spell every new save lists: its item in Resources "Items", its prefab and its stats row.</summary>
static partial class HostAssets
{
	/// <summary>Registers the Fireball item and returns its row for SpellInfoManager.</summary>
	static ProjectileSpellObjectStats Fireball()
	{
		var indicator = Build.Prefab("FireballIndicator");
		indicator.Add<SpriteRenderer>().sprite = Placeholder.Sprite("ProjectileIndicator");
		EngineHost.RegisterAsset("Items/Spells/Fireball", So<Spell>("Fireball").Set("id", "87de13ae-3d62-4afc-833a-754c4971c5bc")
			.Set("nameOfItem", TextMarker.FireballName).Set("descriptionOfItem", TextMarker.FireballDesc).Set("icon", Placeholder.Sprite("FireballIcon"))
			.Set("type", SpellType.Projectile).Set("element", SpellElement.Fire).Set("spellTypeCast", SpellCasting.Casting)
			.Set("spellPrefab", Projectile(SpellEnum.Fireball, 1))
			.Set("CastingIndicator", indicator.Add<PoolableObject>().Set("isIndicatingDirection", true)));
		return new ProjectileSpellObjectStats().Set("spellName", "Fireball").Set("spell", SpellEnum.Fireball).Set("damage", 10f).Set("resourceCost", 10)
			.Set("elements", new[] { SpellElement.Fire }).Set("channelingTime", 0.3f).Set("projectileCount", 1);
	}
}
