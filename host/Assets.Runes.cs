/*
 * Builds every rune as an inactive prefab plus a registered Rune asset, and lists the enemy status
 * states. RegisterRunes composes small helpers: Status or Effect makes a prefab holding the effect
 * component, and OverHead, Spreading and Area add a head sign or a trigger collider. StatusRune or
 * EffectRune then wraps the result in a rune prefab and registers it under "Items/Runes/<name>".
 * RegisterRunes indexes spellPrefabs for the strike spells, so RegisterSpells must fill that
 * dictionary first, as SpellInfo does. Burn, Freeze and the explosion list are built once and
 * referenced again by later runes.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The runes whose effect class src/ holds: status runes (StatusGiverRune with its StatusEffect prefab) for an element,
/// effect runes (SpellEffectRune with its SpellEffect prefab) for a spell kind; and the enemy states the status
/// effects lead to. Every effect takes hold on each roll (chance 1).
/// </summary>
static partial class HostAssets
{
	/// <summary>The status states that status effects move an enemy into, for each enemy controller's states.</summary>
	public static List<State> StatusStates() => new()
	{
		StatusState<EnemyFrozen>(1).Set("absoluteZeroEffectPrefab", ArchMark("AbsoluteZeroEffect")),
		StatusState<EnemyStunned>(2),
		StatusState<EnemyChicken>(3).Set("rotationDegreesMin", -15f).Set("rotationDegreesMax", 15f),
		StatusState<EnemyRooted>(4),
		StatusState<EnemyFear>(5),
		StatusState<EnemyBlind>(6).Set("rotationDegreesMin", -15f).Set("rotationDegreesMax", 15f),
	};

	/// <summary>A lower priority value outranks a higher one.</summary>
	static T StatusState<T>(int priority) where T : EnemyStatusStates => So<T>(typeof(T).Name).Set("effectPriority", priority).Set("stateName", typeof(T).Name);

	/// <summary>
	/// Groups runes by element (status runes) and then by spell type (effect runes); each call both
	/// builds the prefab and registers the item, so a rune appears only if its line runs.
	/// </summary>
	static void RegisterRunes()
	{
		// Burn is kept in a variable because Contagious below points its burnPrefab at this same
		// prefab rather than a copy.
		var burn = OverHead(Status<BurnStatusEffect>(0.5f, 6).Set("damagePerTick", 2f));
		StatusRune(SatusEffectRunesEnum.Burn, TextMarker.BurnName, SpellElement.Fire, burn);
		var intensify = OverHead(Status<IntensifyStatusEffect>(1, 5));
		// The visual child is made and given a sprite before its transform is stored, so
		// visualTransform refers to a child of the effect prefab itself.
		var visual = intensify.gameObject.Child("IntensifyVisual");
		Sprite(visual);
		StatusRune(SatusEffectRunesEnum.Intensify, TextMarker.IntensifyName, SpellElement.Fire, intensify.Set("visualTransform", visual.transform));
		// Spreading wraps the OverHead result, so this prefab gets both the head sign child and a
		// 2.5-radius trigger on its root object.
		StatusRune(SatusEffectRunesEnum.Contagious, TextMarker.ContagiousName, SpellElement.Fire,
			Spreading(OverHead(Status<ContagiousFireStatusEffect>(1, 5))).Set("burnPrefab", burn).Set("deathEffectprefab", Effect("ContagiousFireDeath")));

		StatusRune(SatusEffectRunesEnum.Stun, TextMarker.StunName, SpellElement.Earth, Status<StunStatusEffect>(1, 2));
		StatusRune(SatusEffectRunesEnum.Poison, TextMarker.PoisonName, SpellElement.Earth,
			OverHead(Status<PoisonStatus>(1, 5)).Set("poisonDamagePerTick", 1f).Set("multiplier", 1.2f));
		// Kept in a variable so the sprite renderer and the animator below go onto the same root
		// object.
		var root = Status<RootStatusEffect>(1, 3);
		Sprite(root.gameObject);
		StatusRune(SatusEffectRunesEnum.Snare, TextMarker.SnareName, SpellElement.Earth,
			root.Set("animator", Placeholder.Animator(root.gameObject, "Snare", "Root")));

		// Freeze is kept so Snowflake's freezeStatusPrefab reuses it, slowing value 0.5 included.
		var freeze = OverHead(Status<FreezeStatusEffect>(1, 4)).Set("slowing", 0.5f);
		StatusRune(SatusEffectRunesEnum.Freeze, TextMarker.FreezeName, SpellElement.Frost, freeze);
		StatusRune(SatusEffectRunesEnum.Frostbite, TextMarker.FrostbiteName, SpellElement.Frost, OverHead(Status<FrostbiteStatusEffect>(1, 5)).Set("damage", 2));
		StatusRune(SatusEffectRunesEnum.Snowflake, TextMarker.SnowflakeName, SpellElement.Frost,
			Spreading(Status<SnowflakeStatusEffect>(1, 4)).Set("freezeStatusPrefab", freeze));

		StatusRune(SatusEffectRunesEnum.Fear, TextMarker.FearName, SpellElement.Arcane, Status<FearStatusEffect>(1, 3));
		StatusRune(SatusEffectRunesEnum.Blind, TextMarker.BlindName, SpellElement.Arcane, OverHead(Status<BlindStatusEffect>(1, 3)));
		// Polymorph's animator controller is built in code with a single clip named WalkRight
		// rather than loaded from an asset.
		StatusRune(SatusEffectRunesEnum.Polymorph, TextMarker.PolymorphName, SpellElement.Arcane, Status<PolymorphStatusEffect>(1, 4)
			.Set("chickenController", new RuntimeAnimatorController { name = "Chicken", animationClips = new[] { new AnimationClip { name = "WalkRight" } } }));

		StatusRune(SatusEffectRunesEnum.BloodTransfusion, TextMarker.TransfusionName, SpellElement.Blood,
			Spreading(OverHead(Status<BloodTranfusionStatusEffect>(1, 5))).Set("transfusionEffect", Effect("TransfusionEffect")));
		StatusRune(SatusEffectRunesEnum.Vampiric, TextMarker.VampiricRuneName, SpellElement.Blood, OverHead(Status<VampiricStatusEffect>(1, 4)));
		StatusRune(SatusEffectRunesEnum.BloodDeprived, TextMarker.BloodDepriveRuneName, SpellElement.Blood, OverHead(Status<BloodDeprivedStatusEffect>(1, 5)));
		StatusRune(SatusEffectRunesEnum.BloodVessel, TextMarker.BloodVesselRuneName, SpellElement.Blood, Status<BloodVesselStatusEffect>(1, 5));
		StatusRune(SatusEffectRunesEnum.SpiritualBurden, TextMarker.SpiritualBurdenRuneName, SpellElement.Light, OverHead(Status<SpiritualBurdenEffect>(1, 5))
			.Set("movementReduction", 0.5f).Set("appliedDamage", 2).Set("lessDamageDealt", 5));

		// One fade-out visual per element name, e.g. "FireExplosion"; this one list is given to
		// both the Explosion and DeathExplosion runes.
		var explosions = new List<GameObject>();
		foreach (var element in new[] { "Earth", "Fire", "Ice", "Blood", "Light", "Arcane" }) explosions.Add(Effect(element + "Explosion"));
		var volley = new List<PlayerProjectile>();
		// One projectile prefab per listed spell, named like "VolleyFireball", each from Shot: a
		// 0.3-radius trigger with a gravity-free body.
		foreach (var shot in new[] { SpellEnum.Fireball, SpellEnum.MagmaShot, SpellEnum.BloodDart, SpellEnum.IceShards, SpellEnum.StoneBarrage })
			volley.Add(Shot(Build.Prefab("Volley" + shot)));
		var postImpact = new List<PostImpactProjectile>();
		foreach (var element in new[] { "Fire", "Static", "Ice", "Light" }) postImpact.Add(PostImpactShot(element + "PostImpact"));
		var strikes = new List<StrikeSpellObject>();
		// The cast and the lookup both depend on RegisterSpells having stored these four spells as
		// strikes; a missing key throws KeyNotFoundException.
		foreach (var spell in new[] { SpellEnum.Meteor, SpellEnum.Lightningstrike, SpellEnum.WinterFlame, SpellEnum.PillarOFLight })
			strikes.Add((StrikeSpellObject)spellPrefabs[spell]);

		EffectRune(SpellRuneEffectsEnum.Homing, TextMarker.HomingRuneName, SpellType.Projectile, Effect<HomingEffect>());
		EffectRune(SpellRuneEffectsEnum.PiercingProjectile, TextMarker.PiercingName, SpellType.Projectile, Effect<PiercingProjectile>());
		EffectRune(SpellRuneEffectsEnum.FastTravel, TextMarker.FastTravelName, SpellType.Projectile, Effect<FastTravel>().Set("velocityModifier", 1.5f));
		// Area adds a 1-radius trigger to the effect object, separate from the explosionRadius
		// value set on the component.
		EffectRune(SpellRuneEffectsEnum.Explosion, TextMarker.ExplosionName, SpellType.Projectile, Area(Effect<ExplosionProjectile>())
			.Set("damage", 5).Set("explosionRadius", 1.5f).Set("extraDamageForEach", 2).Set("extraRangeForEach", 0.5f).Set("explosionPrefabs", explosions));
		EffectRune(SpellRuneEffectsEnum.Volley, TextMarker.VolleyRuneName, SpellType.Projectile, Effect<Volley>().Set("playerProjectileToSpawn", volley));

		// PostImpact is a Strike rune that carries the four post-impact projectiles built above.
		EffectRune(SpellRuneEffectsEnum.PostImpact, TextMarker.PostImpactName, SpellType.Strike, Effect<PostImpact>()
			.Set("livingTime", 1f).Set("projectileDamage", 5).Set("extraForEachRune", 2).Set("projectilePrefabsForPostImpact", postImpact));
		// DoubleStrike gets the same four strike prefabs looked up in spellPrefabs.
		EffectRune(SpellRuneEffectsEnum.DoubleStrike, TextMarker.DoubleStrikeName, SpellType.Strike, Effect<DoubleStrike>()
			.Set("resourcePenalty", 0.5f).Set("lessPenaltyForEachStack", 0.1f).Set("strikePrefabs", strikes));

		EffectRune(SpellRuneEffectsEnum.DoubleDown, TextMarker.DoubleDownName, SpellType.Trap, Effect<DoubleDown>());
		EffectRune(SpellRuneEffectsEnum.Suction, TextMarker.SuctionRuneName, SpellType.Trap, Area(Effect<Suction>()).Set("suctionForce", 4f).Set("time", 1.5f));

		EffectRune(SpellRuneEffectsEnum.ShieldDuration, TextMarker.ShiedlDurationName, SpellType.Follower, Effect<ShieldDurationEffect>());
		EffectRune(SpellRuneEffectsEnum.DoubleShield, TextMarker.DoubleShieldRuneName, SpellType.Follower, Effect<DoubleShield>());

		EffectRune(SpellRuneEffectsEnum.SwiftAttack, TextMarker.SwiftAttackRuneName, SpellType.Pulse, Effect<SwiftAttackEffect>());
		EffectRune(SpellRuneEffectsEnum.IncreasedMindCapacity, TextMarker.IncreaseMindCapacityName, SpellType.Pulse, Effect<MindCapacityEffect>());
		EffectRune(SpellRuneEffectsEnum.Protector, TextMarker.ProtectorRuneName, SpellType.Pulse, Effect<ProtectorEffect>());

		EffectRune(SpellRuneEffectsEnum.Longelivity, TextMarker.LonglivityName, SpellType.Spawning, Effect<Longlivity>()
			.Set("stackTime", 2f).Set("extraAliveTime", 5f).Set("extraHealthAtFourStack", 20));
		EffectRune(SpellRuneEffectsEnum.Rage, TextMarker.RageName, SpellType.Spawning, Effect<Rage>());
		EffectRune(SpellRuneEffectsEnum.DeathExplosion, TextMarker.DeathExplosionName, SpellType.Spawning, Area(Effect<DeathExplosion>()).Set("explodeEffectPrefabs", explosions));
		// Shield with fading false leaves the FadeOut component disabled, so this shield's sprite
		// is not faded.
		EffectRune(SpellRuneEffectsEnum.Vivus, TextMarker.VivusName, SpellType.Spawning, Effect<Vivus>().Set("shieldPrefab", Shield("VivusShield", false)));

		// Passing SpellElement.Light makes EffectRune mark this as a BuffRune; runes left at the
		// default None become ModifyingRune.
		EffectRune(SpellRuneEffectsEnum.Blessing, TextMarker.BlessingRuneName, SpellType.None, Effect<BlessingEffect>().Set("shieldPrefab", Shield("BlessingShield", true)), SpellElement.Light);
		var spirit = Build.Prefab("SpiritualAlly");
		Sprite(spirit);
		// This collider keeps isTrigger at its default false, unlike the trigger colliders the
		// helpers add; gravity 0 keeps the ally from falling in 2D.
		spirit.Add<CircleCollider2D>().radius = 0.4f;
		spirit.Add<Rigidbody2D>().gravityScale = 0;
		spirit.Add<SpiritualAllyMove>().Set("explodePrefab", Effect("SpiritExplosion"));
		EffectRune(SpellRuneEffectsEnum.SpiritualAlly, TextMarker.SpiritualAllyRuneName, SpellType.None, Effect<SpiritualAlly>().Set("spiritualAllyPrefab", spirit), SpellElement.Light);
	}

	/// <summary>
	/// Names the prefab after the type, e.g. "BurnStatusEffect", and sets chance 1 so every roll
	/// applies it; tickRate and totalTicks come straight from the arguments.
	/// </summary>
	static T Status<T>(float tickRate, int ticks) where T : StatusEffect
		=> Build.Prefab(typeof(T).Name).Add<T>().Set("tickRate", tickRate).Set("totalTicks", ticks).Set("chance", 1f);

	/// <summary>The rune sign over the enemy's head.</summary>
	static T OverHead<T>(T effect) where T : StatusEffect
	{
		// Adds an active child holding the sign sprite and stores its transform on the effect.
		var sign = effect.gameObject.Child("RuneOverHead");
		Sprite(sign);
		return effect.Set("runeOverHeadTransform", sign.transform);
	}

	/// <summary>An effect that reaches the enemies around its target.</summary>
	static T Spreading<T>(T effect) where T : StatusEffect
	{
		// The 2.5 radius trigger is added to the effect's own object, the one the status prefab
		// is.
		Trigger(effect.gameObject, 2.5f);
		return effect;
	}

	/// <summary>
	/// Like Status, names the prefab after the type and fixes chance at 1.
	/// </summary>
	static T Effect<T>() where T : SpellEffect => Build.Prefab(typeof(T).Name).Add<T>().Set("chance", 1f);

	/// <summary>A spell effect that acts on the enemies in its area (its radius is set by its code).</summary>
	static T Area<T>(T effect) where T : SpellEffect
	{
		// A radius-1 trigger on the effect's object; other radius values are component fields.
		Trigger(effect.gameObject, 1f);
		return effect;
	}

	/// <summary>
	/// Builds a shield prefab whose FadeOut targets its own sprite over 1.5 seconds; the caller
	/// chooses whether that fade is active.
	/// </summary>
	static FadeOut Shield(string name, bool fading)
	{
		var go = Build.Prefab(name);
		// Animator with states Idle and Target, named after the shield.
		Placeholder.Animator(go, name, "Idle", "Target");
		var fade = go.Add<FadeOut>().Set("targetSprite", Sprite(go)).Set("time", 1.5f);
		// Disabling the component, not the object, keeps the shield visible while its fade does
		// not run.
		fade.enabled = fading;
		return fade;
	}

	/// <summary>
	/// A post-impact shot: sprite, 0.3 trigger, gravity-free body, speed 8, and an inactive burst
	/// child it can show later.
	/// </summary>
	static PostImpactProjectile PostImpactShot(string name)
	{
		var go = Build.Prefab(name);
		Sprite(go);
		Trigger(go, 0.3f);
		go.Add<Rigidbody2D>().gravityScale = 0;
		// The burst starts inactive, e.g. "FirePostImpactBurst" under "FirePostImpact".
		var burst = go.Child(name + "Burst", false);
		Sprite(burst);
		return go.Add<PostImpactProjectile>().Set("speed", 8f).Set("childObject", burst);
	}

	/// <summary>
	/// Status runes are always DebuffRune with no spell type; the rune prefab is named after the
	/// enum, e.g. "BurnRune".
	/// </summary>
	static void StatusRune(SatusEffectRunesEnum rune, TextMarker name, SpellElement element, StatusEffect effect)
		=> Rune(rune.ToString(), name, TextMarker.DebuffRune, element, SpellType.None,
			Build.Prefab(rune + "Rune").Add<StatusGiverRune>().Set("rune", rune).Set("statusEffectPrefab", effect));

	/// <summary>
	/// Element decides the kind: None gives ModifyingRune, any element gives BuffRune and also
	/// becomes the rune's requiredElement.
	/// </summary>
	static void EffectRune(SpellRuneEffectsEnum rune, TextMarker name, SpellType type, SpellEffect effect, SpellElement element = SpellElement.None)
		=> Rune(rune.ToString(), name, element == SpellElement.None ? TextMarker.ModifyingRune : TextMarker.BuffRune, element, type,
			Build.Prefab(rune + "Rune").Add<SpellEffectRune>().Set("rune", rune).Set("spellEffectRune", effect));

	/// <summary>A rune item (its description's marker follows its name's); Burn keeps the id that a new save lists (SavedData).</summary>
	static void Rune(string name, TextMarker mark, TextMarker kind, SpellElement element, SpellType type, RuneObject prefab)
		=> EngineHost.RegisterAsset("Items/Runes/" + name, So<Rune>(name).Set("id", name == "Burn" ? "689c5890-9afa-4d40-94e9-216b6a005a3c" : Id(name))
			.Set("nameOfItem", mark).Set("descriptionOfItem", mark + 1).Set("icon", Placeholder.Sprite(name + "Icon")).Set("runeType", kind).Set("requiredElement", element).Set("requiredType", type).Set("runePrefab", prefab));
}
