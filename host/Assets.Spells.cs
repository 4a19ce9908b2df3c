using System.Collections.Generic;
using UnityEngine;

/// <summary>Spells: the items under Resources "Items/Spells", their spell prefabs and their rows in SpellInfoManager.</summary>
static partial class HostAssets
{
	/// <summary>The spell stat tables, one row per spell.</summary>
	static SpellInfoManager SpellInfo() => So<SpellInfoManager>("SpellInfoManager")
		.Set("trapStats", new List<TrapSpellObjectStats>())
		.Set("spawnStats", new List<SpawnSpellObjectStats>())
		.Set("strikeStats", new List<StrikeSpellObjectStats>())
		.Set("followerStats", new List<FollowerSpellObjectStats>())
		.Set("projectileStats", new List<ProjectileSpellObjectStats>
		{
			new ProjectileSpellObjectStats().Set("spellName", "Fireball").Set("spell", SpellEnum.Fireball).Set("damage", 10f).Set("resourceCost", 10)
				.Set("elements", new[] { SpellElement.Fire }).Set("channelingTime", 0.3f).Set("projectileCount", 1),
		})
		.Set("continuationStats", new List<ContinuationSpellObjectStats>());

	static void RegisterSpells()
	{
		EngineHost.RegisterAsset("Items/Spells/Fireball", So<Spell>("Fireball").Set("id", "87de13ae-3d62-4afc-833a-754c4971c5bc")
			.Set("nameOfItem", TextMarker.FireballName).Set("descriptionOfItem", TextMarker.FireballDesc).Set("icon", Placeholder.Sprite("FireballIcon"))
			.Set("type", SpellType.Projectile).Set("element", SpellElement.Fire).Set("spellTypeCast", SpellCasting.Casting)
			.Set("spellPrefab", Build.Prefab("Fireball").Add<ProjectileSpellObject>().Set("spell", SpellEnum.Fireball))
			.Set("CastingIndicator", CastingIndicator("ProjectileIndicator")));
	}

	/// <summary>The pooled aim indicator shown for a spell while playing with a gamepad.</summary>
	static PoolableObject CastingIndicator(string name)
	{
		var go = Build.Prefab(name);
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name);
		return go.Add<PoolableObject>().Set("isIndicatingDirection", true);
	}
}
