using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The ordinary enemy kinds after the earth golem, season by season as the challenges use them. A kind's controller holds
/// the shared state assets its code moves through; its prefab holds what those states read (the charge trails, the dodge
/// zone, the summoned servant); the states hold what they spawn (shots, the spit, the poison cloud, slam dust) and the
/// shared cast states one SpellCast per kind that casts, whose enemy spells take their stats from the spells' rows.
/// </summary>
static partial class HostAssets
{
	static IEnumerable<EnemyKind> SeasonKinds()
	{
		var impPoints = ArenaPoints("ImpPatrolPoints", new Vector2(-8, 6), new Vector2(8, 6), new Vector2(8, -6), new Vector2(-8, -6));
		var dodgePoints = ArenaPoints("OrbDodgePoints", new Vector2(-10, 0), new Vector2(-7, 7), new Vector2(0, 10), new Vector2(7, 7),
			new Vector2(10, 0), new Vector2(7, -7), new Vector2(0, -10), new Vector2(-7, -7));
		State<ImpMove>().Set("targetPositions", impPoints);
		State<EnemySlimeSpit>().Set("spitPrefab", EnemyShot("SlimeSpit"));
		State<EnemySlimeSpitActivator>().Set("chance", 0.3f);
		var fireball = ProjectileCast("EnemyFireball", SpellEnum.Fireball, 1);
		var stones = ProjectileCast("EnemyStoneBarrage", SpellEnum.StoneBarrage, 4);
		var shards = ProjectileCast("EnemyIceShards", SpellEnum.IceShards, 3);
		var spark = ProjectileCast("EnemyStaticCharge", SpellEnum.StaticCharge, 1);
		var dart = ProjectileCast("EnemyBloodDart", SpellEnum.BloodDart, 1);

		// Spring: earth.
		var slime = Kind(MachineMarker.EarthSlime, "ObsidianOoze", Info(SpellElement.Earth, 40, 1.5f, 1.5f, 8, 2).Special(0, 6, 0, false),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyMoveAttack>(), State<EnemySlimeSpit>(), State<EnemySlimeSpitActivator>());
		var earthImp = Kind(MachineMarker.EarthImp, "BronzeWingedHermit", Info(SpellElement.Earth, 30, 3, 8, 6, 2.5f).Special(0, 6, 0, false),
			Spawning(0.5f), State<ImpMove>(), Casting<EnemyAttackSpellCast>(MachineMarker.EarthImp, stones), State<EnemySlimeSpit>(), State<EnemySlimeSpitActivator>());
		var venus = Kind(MachineMarker.Venus, "Venus", Info(SpellElement.Earth, 35, 0, 10, 8, 2.5f),
			Spawning(0.5f), State<EnemyMovement>(), Casting<EnemyAttackSpellCast>(MachineMarker.Venus, stones));

		// Summer: fire. Surtr summons the first flame servant.
		var servant1 = Kind(MachineMarker.FlameServant1, "FlameServantL1", Info(SpellElement.Fire, 25, 2.5f, 1.5f, 8, 2),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>());
		var servant2 = Kind(MachineMarker.FlameServant2, "FlameServantL2", Info(SpellElement.Fire, 40, 2, 7, 10, 2.5f).Special(3, 12, 6),
			Spawning(0.5f), State<EnemyMovement>(), State<FlameServantAttack>().Set("fireball", EnemyShot("ServantFireball")),
			State<FlameServantSpecial>().Set("fireNova", Cast(MachineMarker.FlameServant2, PulseCast("EnemyFireNova"), 1)));
		var servant3 = Kind(MachineMarker.FlameServant3, "FlameServantL3", Info(SpellElement.Fire, 45, 2, 1.5f, 12, 2.5f),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyMoveAttack>());
		var fireImp = Kind(MachineMarker.FireImp, "FireImp", Info(SpellElement.Fire, 30, 3, 8, 6, 2.5f),
			Spawning(0.5f), State<ImpMove>(), Casting<EnemyAttackSpellCast>(MachineMarker.FireImp, fireball));
		var surtr = Kind(MachineMarker.Surtr, "SurtrPyromancer", Info(SpellElement.Fire, 60, 1.5f, 8, 10, 3).Special(8, 0, 5),
			Spawning(0.5f), State<EnemyMovement>(), Casting<EnemyAttackSpellCast>(MachineMarker.Surtr, fireball), State<SurtrSummonSpecial>());
		surtr.Prefab.Set("SummoningRing", Fading("SummoningRing")).Set("EnemyToSpawnForSpecial", servant1.Prefab);
		var boar = Charger(Kind(MachineMarker.Gullinbursti, "GoldenFireBoar", Info(SpellElement.Fire, 45, 6, 1.5f, 12, 2),
			Spawning(0.5f), State<EnemyChargeMovement>(), State<EnemyMoveAttack>()));
		var dragon = Kind(MachineMarker.FafnirianDragon, "FafnirianDragon", Info(SpellElement.Fire, 50, 1.5f, 8, 10, 3),
			Spawning(0.5f), State<EnemyMovement>(), Casting<EnemyAttackSpellCast>(MachineMarker.FafnirianDragon, fireball));

		// Fall: the sea's creatures and the arcane orb, which dodges the player's shots that enter its zone.
		var orb = Kind(MachineMarker.ArcaneOrb, "ArcaneOrb", Info(SpellElement.Arcane, 25, 4, 12, 8, 3),
			Spawning(0.5f), State<EnemyAvoid>().Set("directions", dodgePoints).Set("userLayer", Layers(0)),
			State<ArcaneOrbAttack>().Set("arcaneOrbProjectilePrefab", EnemyShot("ArcaneOrbShot")));
		var zone = orb.Prefab.gameObject.Child("DodgeZone").Add<CircleCollider2D>();
		zone.isTrigger = true;
		zone.radius = 4;
		orb.Prefab.DontDestroyChildOnDeath.Add(zone.gameObject);
		var trickster = Kind(MachineMarker.CoralTrickster, "CoralTrickster", Info(SpellElement.Arcane, 35, 2.5f, 1.5f, 8, 2.5f),
			Spawning(0.5f), State<EnemyMovement>(), State<PoisonShroomAttack>().Set("shroom", PoisonCloud()));
		var hafgufa = Kind(MachineMarker.YoungHafgufa, "YoungHafgufa", Info(SpellElement.Arcane, 40, 1, 0, 8, 3),
			Spawning(0.5f), State<EnemyCirclePlayer>(), Casting<EnemyAttackSpellCastAdditive>(MachineMarker.YoungHafgufa, PulseCast("HafgufaWhirl"), 3));
		var eel = Kind(MachineMarker.CoilEel, "CoilEel", Info(SpellElement.Arcane, 40, 2, 6, 8, 3).Special(0, 0, 4, false),
			Spawning(0.5f), State<EnemyMovement>(), Casting<EnemyAttackSpellCast>(MachineMarker.CoilEel, spark),
			State<StaticPulseCoil>().Set("staticSpell", Cast(MachineMarker.CoilEel, spark, 1)));
		var medusa = Kind(MachineMarker.Medusozoa, "Medusozoa", Info(SpellElement.Arcane, 35, 2, 0, 8, 3),
			Spawning(0.5f), State<MeduzaMovement>(), Casting<EnemyAttackSpellCastAdditive>(MachineMarker.Medusozoa, spark, 2));

		// Winter: frost.
		var giant = Kind(MachineMarker.Jotunn, "FrostGiant", Info(SpellElement.Frost, 70, 1.5f, 2, 15, 2.5f).Special(3, 14, 6),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>(), State<JotunnSlam>().Set("attackDustPrefab", Fading("SlamDust"))
				.Set("frezzeeffectprefab", Fading("FrozenFeet").gameObject).Set("iceShards", Cast(MachineMarker.Jotunn, shards, 1)));
		var chameleon = Kind(MachineMarker.PolarChameleon, "PolarChameleon", Info(SpellElement.Frost, 35, 3, 1.5f, 10, 2).Special(8, 0, 7),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>(), State<PolarChameleonSpecial>());
		var buffalo = Charger(Kind(MachineMarker.Catoblepas, "CrystalCapeBuffalo", Info(SpellElement.Frost, 50, 5, 1.5f, 12, 2),
			Spawning(0.5f), State<EnemyChargeMovement>(), State<EnemyMoveAttack>()));
		var bluecap = Kind(MachineMarker.Bluecap, "Bluecap", Info(SpellElement.Frost, 35, 2.5f, 1.5f, 9, 2),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyMoveAttack>());

		// Blood: the ghoul tree, with the ravens that circle it, the wild hunt, which cannot be hit while it moves, and the rest.
		var tree = Kind(MachineMarker.GhoulTree, "GhoulTree", Info(SpellElement.Blood, 60, 0, 12, 10, 5).Special(12, 0, 6),
			Spawning(0.5f), State<EnemyMovement>(), Casting<EnemyAttackSpellCast>(MachineMarker.GhoulTree, dart),
			Casting<EnemySpecialAttackSpellCast>(MachineMarker.GhoulTree, Roots()));
		var raven = Kind(MachineMarker.RedMistRaven, "RedMistRaven", Info(SpellElement.Blood, 25, 3, 10, 8, 5),
			Spawning(0.5f), State<RavenMove>().Set("orbitSpeed", 1.5f).Set("orbitDistance", 3f), Casting<EnemyAttackSpellCast>(MachineMarker.RedMistRaven, dart));
		// It circles a ghoul tree with its pathing off until the tree dies.
		raven.Prefab.GetComponent<AIPath>().canMove = false;
		var hunt = Kind(MachineMarker.WildHunt, "WildHunt", Info(SpellElement.Blood, 40, 3, 1.5f, 10, 2).Special(2.5f, 12, 6),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>(), State<ArcaneGolemSpecial>().Set("attackDustPrefab", Fading("SlamDust"))
				.Set("stunEffectPrefab", Fading("StunStars").gameObject).Set("attackCracksPrefab", Fading("GroundCracks").gameObject));
		var graven = Kind(MachineMarker.Graven, "Graven", Info(SpellElement.Blood, 50, 2, 1.5f, 12, 2.5f).Special(0, 0, 0, false),
			Spawning(0.5f), State<EnemyMovement>(), State<GravenAttack>(), Casting<EnemySpecialAttackSpellCast>(MachineMarker.Graven, dart));
		var bloodSlime = Kind(MachineMarker.BloodSlime, "BloodSlime", Info(SpellElement.Blood, 35, 1.5f, 1.5f, 8, 2).Special(0, 6, 0, false),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>(), State<EnemySlimeSpit>(), State<EnemySlimeSpitActivator>());
		var hound = Kind(MachineMarker.BloodHound, "BloodHound", Info(SpellElement.Blood, 25, 4, 1.5f, 8, 1.5f),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>());
		var skeleton = Kind(MachineMarker.Skeleton, "Skeleton", Info(SpellElement.Blood, 30, 2, 1.5f, 10, 2),
			Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>());

		// The winged, the floating and the ravens pass over traps and flames on the ground; the ghoul tree is rooted: nothing
		// that runs into it moves it.
		foreach (var flier in new[] { earthImp, fireImp, orb, medusa, raven }) flier.Prefab.Set("IsFlying", true);
		tree.Prefab.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;

		var kinds = new[]
		{
			slime, earthImp, venus, servant1, servant2, servant3, fireImp, surtr, boar, dragon, orb, trickster, hafgufa, eel, medusa,
			giant, chameleon, buffalo, bluecap, tree, raven, hunt, graven, bloodSlime, hound, skeleton,
		};
		foreach (var kind in kinds) kind.Info.Set("coinsToSpawn", 2);
		return kinds;
	}

	/// <summary>Adds the stats row of StaticCharge, the spell only enemies cast (the coil eel's and the medusozoa's), to the spells' table.</summary>
	public static SpellInfoManager EnemySpellRows(SpellInfoManager info)
	{
		info.Get<List<ProjectileSpellObjectStats>>("projectileStats").Add(new ProjectileSpellObjectStats().Set("spellName", "StaticCharge")
			.Set("spell", SpellEnum.StaticCharge).Set("damage", 10f).Set("cooldown", 2f).Set("projectileCount", 1).Set("speed", 9f));
		return info;
	}

	static EnemyInfo Info(SpellElement element, int health, float speed, float range, int damage, float gap) => new EnemyInfo()
		.Set("element", element).Set("maxHealth", health).Set("moveSpeed", speed).Set("moveAccel", 30f)
		.Set("attackRange", range).Set("attackDamage", damage).Set("timeBetweenAttacks", gap)
		.Set("attackAnimationTime", 0.6f).Set("attackAnimationDamageDelay", 0.3f).Set("deathAnimationTime", 0.5f);

	/// <summary>The special's stats; off, targeting never starts it and only the kind's own states read them (spit, pulse, Graven's cast).</summary>
	static EnemyInfo Special(this EnemyInfo info, float range, int damage, float gap, bool startedByTargeting = true) => info
		.Set("hasSpecialAttack", startedByTargeting).Set("specialAttackRange", range).Set("specialDamage", damage).Set("timeBetweenSpecialAttacks", gap)
		.Set("specialAttackAnimationTime", 1f).Set("specielAttackAnimationDamageDelay", 0.5f);

	/// <summary>A charger: child 0 (the boar's fire trail) and child 1 (the others' dust) show while it runs; a hit stuns it.</summary>
	static EnemyKind Charger(EnemyKind kind)
	{
		foreach (var trail in new[] { "FireTrail", "ChargeDust" })
		{
			var go = kind.Prefab.gameObject.Child(trail, false);
			go.Add<SpriteRenderer>().sprite = Placeholder.Sprite(trail);
			kind.Prefab.DontDestroyChildOnDeath.Add(go);
		}
		kind.Prefab.Set("chargeStunnedEffect", Fading("ChargeStunned"));
		return kind;
	}

	/// <summary>Points around the arena's middle, kept with the persistent scene's objects.</summary>
	static List<Transform> ArenaPoints(string name, params Vector2[] at)
	{
		var root = Build.Root(name);
		return at.Select((p, i) =>
		{
			var point = root.Child(name + i).transform;
			point.position = p;
			return point;
		}).ToList();
	}

	static LayerMask Layers(int layer)
	{
		object mask = new LayerMask();
		mask.Set("m_Mask", 1 << layer);
		return (LayerMask)mask;
	}

	/// <summary>A shot with no spell behind it, which flies at the target it is given on its own.</summary>
	static Projectile EnemyShot(string name)
	{
		var go = Build.Prefab(name);
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name);
		var area = go.Add<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 0.3f;
		return go.Add<Projectile>();
	}

	/// <summary>A visual that fades and removes itself.</summary>
	static FadeOut Fading(string name)
	{
		var go = Build.Prefab(name);
		var sprite = go.Add<SpriteRenderer>();
		sprite.sprite = Placeholder.Sprite(name);
		return go.Add<FadeOut>().Set("targetSprite", sprite).Set("time", 0.5f).Set("destroy", true);
	}

	/// <summary>The cloud a coral trickster leaves: the player who walks in is stunned and poisoned; the poison's marker stays on the player until the cloud removes it.</summary>
	static PoisonPlayer PoisonCloud()
	{
		var poisoned = Build.Prefab("PlayerPoisoned");
		Sprite(poisoned);
		var go = Build.Prefab("PoisonCloud");
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite("PoisonCloud");
		Placeholder.Animator(go, "PoisonCloud", "Idle", "CoralTrickserExplosion");
		var area = go.Add<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 1.5f;
		return go.Add<PoisonPlayer>().Set("playerPoisonedPrefab", poisoned).Set("doStun", true)
			.Set("stunAnimationPrefab", Fading("StunStars").gameObject);
	}

	/// <summary>The ghoul tree's roots under its target, which stay until the tree dies.</summary>
	static EnemySpawnSpell Roots()
	{
		var go = Build.Prefab("GhoulTreeRoots");
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite("GhoulTreeRoots");
		return go.Add<EnemySpawnSpell>().Set("spellType", SpellType.Spawning).Set("spell", SpellEnum.EarthSpikes);
	}

	/// <summary>An enemy spell of shots, each showing its hit where it ends.</summary>
	static EnemyProjectileSpell ProjectileCast(string name, SpellEnum spell, int count)
	{
		var root = Build.Prefab(name);
		var cast = root.Add<EnemyProjectileSpell>().Set("spellType", SpellType.Projectile).Set("spell", spell);
		var shots = new Projectile[count];
		var hits = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			var shot = root.Child(name + "Shot", false);
			shot.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name + "Shot");
			var area = shot.Add<CircleCollider2D>();
			area.isTrigger = true;
			area.radius = 0.3f;
			shots[i] = shot.Add<Projectile>().Set("owner", cast);
			hits[i] = root.Child(name + "Hit", false);
			hits[i].Add<SpriteRenderer>().sprite = Placeholder.Sprite(name + "Hit");
		}
		return cast.Set("projectilesInHierarchy", shots).Set("hitEffectsHierarchy", hits);
	}

	/// <summary>An enemy pulse around its caster: its area grows, hurts the player who is in it and stops the player's shots.</summary>
	static EnemyPulseSpell PulseCast(string name)
	{
		var root = Build.Prefab(name);
		root.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name);
		var area = root.Add<CapsuleCollider2D>();
		area.isTrigger = true;
		area.size = new Vector2(9, 6);
		var pulse = root.Add<EnemyPulseSpell>().Set("spellType", SpellType.Pulse).Set("spell", SpellEnum.Firenova);
		root.Add<EnemyProtector>();
		return pulse;
	}

	static SpellCast Cast(MachineMarker caster, EnemySpell spell, float castingTime) => new SpellCast()
		.Set("spellName", spell.name).Set("spellPrefab", spell).Set("CastingTime", castingTime).Set("target", caster);

	/// <summary>The shared cast state with one more cast: the caster's spell.</summary>
	static T Casting<T>(MachineMarker caster, EnemySpell spell, float castingTime = 1.5f) where T : State
	{
		var state = State<T>();
		state.Get<List<SpellCast>>("casts").Add(Cast(caster, spell, castingTime));
		return state;
	}
}
