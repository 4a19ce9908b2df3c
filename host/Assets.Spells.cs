using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// The spells that src/ names (Fireball's item is in Assets.Fireball.cs; the summons are the allies'): Spell items in Resources "Items", their
/// prefabs (each kind's SpellObject with the children its code reads) and their stats rows for SpellInfoManager.
/// </summary>
static partial class HostAssets
{
	/// <summary>This boot's spell prefabs, for the runes that spawn a spell of their own.</summary>
	static readonly Dictionary<SpellEnum, SpellObject> spellPrefabs = new();
	static readonly List<SpellObjectStats> spellStats = new();
	static PoolableObject directionIndicator, areaIndicator;

	/// <summary>A stable item id made from the item's name, so saves find the same item in every run.</summary>
	static string Id(string name) => new System.Guid(MD5.HashData(Encoding.UTF8.GetBytes(name))).ToString();

	static void RegisterSpells()
	{
		spellPrefabs.Clear();
		spellStats.Clear();
		directionIndicator = Build.Prefab("ProjectileIndicator").Add<PoolableObject>().Set("isIndicatingDirection", true);
		Sprite(directionIndicator.gameObject);
		areaIndicator = Build.Prefab("StrikeTrapIndicator").Add<PoolableObject>();
		Sprite(areaIndicator.gameObject);
		areaIndicator.gameObject.Add<Rigidbody2D>().gravityScale = 0;

		spellStats.Add(Fireball());
		Spell(SpellEnum.MagmaShot, TextMarker.MagmaShotName, SpellElement.Fire, Projectile(SpellEnum.MagmaShot, 1),
			Row<ProjectileSpellObjectStats>(12, 14, 1.2f, 0.4f).Set("projectileCount", 1).Set("speed", 12f));
		Spell(SpellEnum.IceShards, TextMarker.IceShardsName, SpellElement.Frost, Projectile(SpellEnum.IceShards, 3),
			Row<ProjectileSpellObjectStats>(10, 6, 1f, 0.4f).Set("projectileCount", 3).Set("projectileSpread", 30f).Set("speed", 10f));
		Spell(SpellEnum.BloodDart, TextMarker.BloodDartName, SpellElement.Blood, Projectile(SpellEnum.BloodDart, 1),
			Row<ProjectileSpellObjectStats>(5, 12, 0.6f, 0.3f).Set("projectileCount", 1).Set("speed", 14f).Set("resourceType", ResourceType.Health));
		Spell(SpellEnum.StoneBarrage, TextMarker.StoneBarrageName, SpellElement.Earth, Projectile(SpellEnum.StoneBarrage, 4),
			Row<ProjectileSpellObjectStats>(15, 5, 2f, 0.8f).Set("projectileCount", 4).Set("delayedCast", true).Set("delayedTimer", 0.15f).Set("speed", 10f));

		Spell(SpellEnum.Meteor, TextMarker.MeteorStrikeName, SpellElement.Fire, Strike(SpellEnum.Meteor),
			Row<StrikeSpellObjectStats>(15, 25, 2f, 0.8f).Set("fireDelay", 0.5f));
		Spell(SpellEnum.Lightningstrike, TextMarker.LightningName, SpellElement.Arcane, Strike(SpellEnum.Lightningstrike),
			Row<StrikeSpellObjectStats>(12, 18, 1.5f, 0.6f).Set("fireDelay", 0.2f));
		Spell(SpellEnum.WinterFlame, TextMarker.WinterflameName, SpellElement.Frost, Strike(SpellEnum.WinterFlame),
			Row<StrikeSpellObjectStats>(14, 16, 2f, 0.7f).Set("spawnObjectOnDamageDealt", false));
		Spell(SpellEnum.PillarOFLight, TextMarker.PillarOfLightName, SpellElement.Light, Strike(SpellEnum.PillarOFLight),
			Row<StrikeSpellObjectStats>(16, 20, 2f, 0.8f).Set("fireDelay", 0.4f));

		Spell(SpellEnum.EarthSpikes, TextMarker.EarthspikesName, SpellElement.Earth, Trap(SpellEnum.EarthSpikes),
			Row<TrapSpellObjectStats>(10, 8, 1.5f, 0.5f).Set("damageTicks", 3).Set("tickRate", 0.5f));
		Spell(SpellEnum.HailStorm, TextMarker.HailStormName, SpellElement.Frost, Trap(SpellEnum.HailStorm),
			Row<TrapSpellObjectStats>(14, 6, 2f, 0.6f).Set("damageTicks", 4).Set("tickRate", 0.5f));
		Spell(SpellEnum.LightPrison, TextMarker.LightPrisonName, SpellElement.Light, Trap(SpellEnum.LightPrison),
			Row<TrapSpellObjectStats>(15, 5, 3f, 0.6f).Set("damageTicks", 4).Set("tickRate", 1f));
		Spell(SpellEnum.BloodBoil, TextMarker.BloodBoilName, SpellElement.Blood, Trap(SpellEnum.BloodBoil),
			Row<TrapSpellObjectStats>(8, 10, 2f, 0.5f).Set("tickRate", 1f).Set("resourceType", ResourceType.Health));
		Spell(SpellEnum.FlameDash, TextMarker.FlameDashName, SpellElement.Fire, FlameDash(),
			Row<TrapSpellObjectStats>(12, 8, 3f, 0f).Set("damageTicks", 3).Set("tickRate", 0.2f));

		Spell(SpellEnum.FrostShield, TextMarker.FrostShieldName, SpellElement.Frost, Follower(SpellEnum.FrostShield, 3),
			Row<FollowerSpellObjectStats>(15, 10, 4f, 0.5f).Set("followersToSpawn", 3).Set("lifeTime", 8f).Set("orbitSpeed", 3f).Set("orbitDistance", 1.5f));
		Spell(SpellEnum.EyeForAnEye, TextMarker.EyeForAnEyeName, SpellElement.Light, Follower(SpellEnum.EyeForAnEye, 1),
			Row<FollowerSpellObjectStats>(12, 15, 4f, 0.5f).Set("followersToSpawn", 1).Set("lifeTime", 6f));

		Spell(SpellEnum.Firenova, TextMarker.FireNovaName, SpellElement.Fire, Pulse(SpellEnum.Firenova),
			Row<ContinuationSpellObjectStats>(20, 15, 3f, 0.6f).Set("tickRate", 0.5f));
	}

	/// <summary>
	/// Registers the spell, rune and shop items and returns SpellInfoManager with the spells' stats rows, by kind. Called while
	/// the boot scene is built: a prefab made before any scene would open a scene of its own, unloaded with a message.
	/// </summary>
	public static SpellInfoManager SpellInfo()
	{
		RegisterSpells();
		RegisterRunes();
		ShopItems();
		RegisterAllies();
		RegisterArchSpells();
		return So<SpellInfoManager>("SpellInfoManager")
			.Set("projectileStats", spellStats.OfType<ProjectileSpellObjectStats>().ToList())
			.Set("strikeStats", spellStats.OfType<StrikeSpellObjectStats>().ToList())
			.Set("trapStats", spellStats.OfType<TrapSpellObjectStats>().ToList())
			.Set("followerStats", spellStats.OfType<FollowerSpellObjectStats>().ToList())
			.Set("continuationStats", spellStats.OfType<ContinuationSpellObjectStats>().ToList())
			.Set("spawnStats", spellStats.OfType<SpawnSpellObjectStats>().ToList());
	}

	/// <summary>The Spell item (its description's marker follows its name's): its kind from its stats; projectiles are cast on the move, the others channelled; the
	/// gamepad shows a direction for projectiles and an area for strikes and traps.</summary>
	static void Spell(SpellEnum spell, TextMarker name, SpellElement element, SpellObject prefab, SpellObjectStats stats)
	{
		spellStats.Add(stats.Set("spellName", spell.ToString()).Set("spell", spell).Set("elements", new[] { element }));
		var type = stats switch
		{
			ProjectileSpellObjectStats => SpellType.Projectile, StrikeSpellObjectStats => SpellType.Strike, TrapSpellObjectStats => SpellType.Trap,
			FollowerSpellObjectStats => SpellType.Follower, SpawnSpellObjectStats => SpellType.Spawning, _ => SpellType.Pulse,
		};
		var indicator = type == SpellType.Projectile ? directionIndicator
			: type == SpellType.Strike || type == SpellType.Trap && spell != SpellEnum.FlameDash ? areaIndicator : null;
		EngineHost.RegisterAsset("Items/Spells/" + spell, So<Spell>(spell.ToString()).Set("id", Id(spell.ToString()))
			.Set("nameOfItem", name).Set("descriptionOfItem", name + 1).Set("icon", Placeholder.Sprite(spell + "Icon"))
			.Set("type", type).Set("element", element).Set("spellPrefab", prefab).Set("CastingIndicator", indicator)
			.Set("spellTypeCast", type == SpellType.Projectile ? SpellCasting.Casting : SpellCasting.Channeling));
	}

	static T Row<T>(int cost, float damage, float cooldown, float channel) where T : SpellObjectStats, new() => new T()
		.Set("resourceCost", cost).Set("damage", damage).Set("cooldown", cooldown).Set("channelingTime", channel).Set("extraDamageForEachRune", 2);

	static T SpellRoot<T>(SpellEnum spell, SpellType type) where T : SpellObject
	{
		var so = Build.Prefab(spell.ToString()).Add<T>().Set("spell", spell).Set("myType", type);
		spellPrefabs[spell] = so;
		return so;
	}

	static SpriteRenderer Sprite(GameObject go)
	{
		var renderer = go.Add<SpriteRenderer>();
		renderer.sprite = Placeholder.Sprite(go.name);
		return renderer;
	}

	static void Trigger(GameObject go, float radius)
	{
		var collider = go.Add<CircleCollider2D>();
		collider.isTrigger = true;
		collider.radius = radius;
	}

	/// <summary>A one-off visual (explosion, break): fades and destroys itself.</summary>
	static GameObject Effect(string name)
	{
		var go = Build.Prefab(name);
		go.Add<FadeOut>().Set("targetSprite", Sprite(go)).Set("destroy", true).Set("time", 0.5f);
		return go;
	}

	/// <summary>A player shot: a trigger with a body of its own, so that walls (triggers tagged Untagable) stop it.</summary>
	static PlayerProjectile Shot(GameObject go)
	{
		Sprite(go);
		Trigger(go, 0.3f);
		go.Add<Rigidbody2D>().gravityScale = 0;
		return go.Add<PlayerProjectile>();
	}

	static SpellObject Projectile(SpellEnum spell, int count)
	{
		var root = SpellRoot<ProjectileSpellObject>(spell, SpellType.Projectile);
		var shots = new PlayerProjectile[count];
		var hits = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			shots[i] = Shot(root.gameObject.Child(spell + "Projectile", false));
			hits[i] = root.gameObject.Child(spell + "Hit", false);
			Sprite(hits[i]);
		}
		return root.Set("projectilesInHierarchy", shots).Set("hitEffectsHierarchy", hits);
	}

	/// <summary>A strike: its area, and the effect whose fade puts the strike back in its pool.</summary>
	static SpellObject Strike(SpellEnum spell)
	{
		var root = SpellRoot<StrikeSpellObject>(spell, SpellType.Strike);
		Trigger(root.gameObject, 1.5f);
		var effect = root.gameObject.Child(spell + "Strike", false);
		effect.Add<FadeOut>().Set("targetSprite", Sprite(effect)).Set("disableGameObject", true).Set("time", 0.5f);
		return root.Set("damageEffectHierarchy", effect.Add<StrikeEffect>());
	}

	/// <summary>A trap: its sign while it waits, and animated children shown once a walking enemy steps in (HailStorm's
	/// lightning among them); BloodBoil curses whoever steps in.</summary>
	static SpellObject Trap(SpellEnum spell)
	{
		var root = SpellRoot<TrapSpellObject>(spell, SpellType.Trap);
		Trigger(root.gameObject, 1.5f);
		var rend = root.gameObject.Child("Rend");
		Sprite(rend);
		var lightning = root.gameObject.Child("Lightning");
		Sprite(lightning);
		if (spell == SpellEnum.BloodBoil)
		{
			var curse = Build.Prefab(spell + "Curse");
			Sprite(curse);
			root.Set("damageEffectHiarachy", curse.Add<OnClickEffect>());
		}
		return root.Set("spriterend", Sprite(root.gameObject))
			.Set("childAnimator", Placeholder.Animator(rend, spell + "Trap", "Idle"))
			.Set("lightningAnimator", Placeholder.Animator(lightning, spell + "Lightning", "Idle"));
	}

	/// <summary>FlameDash: the burning tail pieces laid along the dash, each reporting the enemies on it.</summary>
	static SpellObject FlameDash()
	{
		var root = SpellRoot<DashWithTail>(SpellEnum.FlameDash, SpellType.Trap);
		var tail = new GameObject[5];
		for (int i = 0; i < tail.Length; i++)
		{
			tail[i] = root.gameObject.Child("FlameDashTail", false);
			Sprite(tail[i]);
			Trigger(tail[i], 0.6f);
			tail[i].Add<DashTail>().Set("dash", root);
		}
		return root.Set("tailEffect", tail).Set("delayedVisualTime", 0.08f);
	}

	static SpellObject Follower(SpellEnum spell, int count)
	{
		var root = SpellRoot<FollowerSpellObject>(spell, SpellType.Follower);
		var followers = new PlayerFollower[count];
		for (int i = 0; i < count; i++)
		{
			var go = root.gameObject.Child(spell + "Follower", false);
			Sprite(go);
			Trigger(go, 0.5f);
			followers[i] = go.Add<PlayerFollower>().Set("animator", Placeholder.Animator(go, spell + "Follower", "Idle", "Deflected"));
		}
		return root.Set("followersHierarchy", followers).Set("breakEffect", Effect(spell + "Break"));
	}

	static SpellObject Pulse(SpellEnum spell)
	{
		var root = SpellRoot<ContinuationSpellObject>(spell, SpellType.Pulse);
		var pulse = root.gameObject.Child(spell + "Pulse", false);
		Sprite(pulse);
		Trigger(pulse, 3f);
		return root.Set("continuationSpellHierarchy", pulse.Add<ContinuationSpell>());
	}
}
