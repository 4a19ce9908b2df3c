using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// The five bosses, each its season's fifth challenge: Terrarian (Spring), Ashbel (Summer), Elymas (Fall), Neve (Winter) and
/// Parthax (Blood). Their shared states are one asset each (BossDamageTracker holds a reaction per boss); a boss's own talk
/// lists hold one entry per health threshold of its reaction and one more, whose listener is Defeat. The minions their
/// scripted casts spawn are ordinary kinds of their season, also warmed by the Prewarmer's lists.
/// </summary>
static partial class HostAssets
{
	/// <summary>Each boss challenge's minions for the Prewarmer: every kind twice, as a scripted cast spawns two of each.</summary>
	public static Dictionary<Season, List<Enemy>> BossMinions;

	static IEnumerable<EnemyKind> Bosses()
	{
		List<Enemy> Minions(params MachineMarker[] kinds) => kinds.Select(EnemyPrefab).ToList();
		BossMinions = new Dictionary<Season, List<Enemy>>
		{
			[Season.Spring] = Minions(MachineMarker.EarthGolem, MachineMarker.EarthSlime),
			[Season.Summer] = Minions(MachineMarker.FlameServant1, MachineMarker.FlameServant3),
			[Season.Fall] = Minions(MachineMarker.CoralTrickster, MachineMarker.CoilEel),
			[Season.Winter] = Minions(MachineMarker.Bluecap, MachineMarker.PolarChameleon),
			[Season.Blood] = Minions(MachineMarker.BloodHound, MachineMarker.Skeleton),
		};
		var circle = Fading("BossCastCircle");
		var stones = ProjectileCast("BossStoneBarrage", SpellEnum.StoneBarrage, 4);
		var fireball = ProjectileCast("BossFireball", SpellEnum.StaticCharge, 1);
		var shards = ProjectileCast("BossIceShards", SpellEnum.IceShards, 3);
		var spark = ProjectileCast("BossStaticCharge", SpellEnum.StaticCharge, 1);
		var dart = ProjectileCast("BossBloodDart", SpellEnum.BloodDart, 1);

		State<BossSpawn>().Set("immobalizedTime", 1.5f).Set("enemySpawnPrefab", EnemySpawnEffect);
		State<BossDeath>().Set("enemySpawnPrefab", EnemySpawnEffect);
		State<BossDamageTracker>().Set("reactions", new List<DamageReaction>
		{
			Reaction(MachineMarker.Terrarian, 75, 50, 25), Reaction(MachineMarker.Ashbel, 75, 50, 25), Reaction(MachineMarker.Elymas, 75, 50, 25),
			Reaction(MachineMarker.Neve, 66, 33), Reaction(MachineMarker.Parthax, 75, 50, 25),
		});
		State[] Shared() => new State[] { State<BossSpawn>(), State<BossWalkToMiddle>(), State<BossTrackPlayer>(), State<BossDamageTracker>(), State<BossCheckForOneEnemy>(), State<BossDeath>() };

		// Terrarian: casts stones, jumps about with a ring of them, calls its minions from the balcony, then turns into the Hulk.
		var terrarian = Boss(MachineMarker.Terrarian, "Terrarian", Boss("Terrarian", SpellElement.Earth), Shared().Concat(new State[]
		{
			Talk<TerrarianTalk>("Terrarian", (TextMarker.TerrarianDialogueChannel, nameof(TerrarianTalk.TerrarianGoToBalcony)),
				(TextMarker.TerrarianTrapCast, nameof(TerrarianTalk.TerrarianTrapCast)), (TextMarker.TerrarianFormShift, nameof(TerrarianTalk.TerrarianTransformed)),
				(TextMarker.TerrarianDialogueDefeat, nameof(BossTalk.Defeat))),
			Casts<TerrarianCast>(MachineMarker.Terrarian, spark), State<TerrarianEvalutator>(),
			Scripted<TerrarianScriptedCast>(Season.Spring, circle, new[] { Cast(MachineMarker.Terrarian, TrapSpell("BossEarthSpikes"), 1), Cast(MachineMarker.Terrarian, TrapSpell("BossEarthSpikes"), 1) },
				new[] { Vector2.zero, new Vector2(-6, 0), new Vector2(6, 0) }, new[] { Vector2.zero, new Vector2(0, 6), new Vector2(0, -6), new Vector2(6, 6) }),
			State<TerrarianJump>().Set("jumpPositions", new[] { new Vector2(-8, 4), new Vector2(8, 4), new Vector2(0, -6) }).Set("stoneBarrage", Cast(MachineMarker.Terrarian, stones, 1)),
			State<TerrarianHulk>().Set("chargeTime", 4f), State<TerrarianHulkCharge>().Set("meteorStrike", Cast(MachineMarker.Terrarian, TrapSpell("BossMeteor"), 1)),
			State<TerrarianHulkPunch>(), State<TerrarianSelfHeal>(),
		}).ToArray());
		terrarian.Prefab.gameObject.Add<TerrarianChargeCollision>();

		// Ashbel: runs at the player casting fire, flurries, pours magma shots twice, then its tornado with its minions.
		var ashbel = Boss(MachineMarker.Ashbel, "Ashbel", Boss("Ashbel", SpellElement.Fire), Shared().Concat(new State[]
		{
			Talk<AshbelTalk>("Ashbel", (TextMarker.AshbelDialogueChannel, nameof(AshbelTalk.GoToScriptedCast)), (TextMarker.AshbelMagmaFlurry, nameof(AshbelTalk.GoToScriptedCast)),
				(TextMarker.AshbelArchCast, nameof(AshbelTalk.GoToScriptedCast)), (TextMarker.AshbelDialogueDefeat, nameof(BossTalk.Defeat))),
			Casts<AshbelCast>(MachineMarker.Ashbel, fireball).Set("magmaShots", new List<SpellCast> { Cast(MachineMarker.Ashbel, fireball, 0.5f), Cast(MachineMarker.Ashbel, fireball, 0.5f) }),
			State<AshbelEvaluator>(),
			Scripted<AshbelScriptedCast>(Season.Summer, circle, new[] { Cast(MachineMarker.Ashbel, TrapSpell("AshbelMagma"), 1), Cast(MachineMarker.Ashbel, TrapSpell("AshbelMagma"), 1) },
				new[] { Vector2.zero, new Vector2(-6, 0), new Vector2(6, 0) }, new[] { Vector2.zero, new Vector2(0, 6), new Vector2(0, -6) })
				.Set("cast", new List<SpellCast> { Cast(MachineMarker.Ashbel, fireball, 0.5f), Cast(MachineMarker.Ashbel, fireball, 0.5f), Cast(MachineMarker.Ashbel, Tornado(), 1) }),
			State<AshbelFireFlurry>().Set("fireBallFlurry", Cast(MachineMarker.Ashbel, fireball, 0.5f)).Set("fireNovaProtector", Cast(MachineMarker.Ashbel, PulseCast("AshbelFireNova"), 1)),
		}).ToArray());

		// Elymas: static charges, an eye for an eye, hail storms, then its pull with its minions.
		var elymas = Boss(MachineMarker.Elymas, "Elymas", Boss("Elymas", SpellElement.Arcane), Shared().Concat(new State[]
		{
			Talk<ElymasTalk>("Elymas", (TextMarker.ElymasDialogueChannel, nameof(ElymasTalk.GoToScriptedCast)), (TextMarker.ElymasHailstormThree, nameof(ElymasTalk.GoToScriptedCast)),
				(TextMarker.ElymasArchCast, nameof(ElymasTalk.GoToScriptedCast)), (TextMarker.ElymasDialogueDefeat, nameof(BossTalk.Defeat))),
			Casts<ElymasCast>(MachineMarker.Elymas, spark), State<ElymasCastEvaluator>(), State<ElymasElectricity>(),
			Scripted<ElymasScriptedCast>(Season.Fall, circle, new[] { Cast(MachineMarker.Elymas, TrapSpell("ElymasLightning"), 1), Cast(MachineMarker.Elymas, TrapSpell("ElymasLightning"), 1) },
				new[] { Vector2.zero, new Vector2(-6, 0), new Vector2(6, 0) }, new[] { Vector2.zero, new Vector2(0, 6) })
				.Set("hailStorm", Cast(MachineMarker.Elymas, TrapSpell("BossHailStorm"), 1)).Set("hailStormPositions", new[] { Vector2.zero, new Vector2(5, 5), new Vector2(-5, -5) })
				.Set("archSpell", Cast(MachineMarker.Elymas, Pull(), 1)).Set("followingHailStorm", Cast(MachineMarker.Elymas, TrapSpell("BossHailStorm"), 1)),
			State<ElymasEyeForAnEye>().Set("eyeForAnEye", Cast(MachineMarker.Elymas, Spell<EnemyEyeForAnEye>("ElymasEyeForAnEye"), 0.5f)),
		}).ToArray());

		// Neve: lays ice fogs that follow the player, casts shards, showers them all around, then calls its minions.
		var neve = Boss(MachineMarker.Neve, "Neve", Boss("Neve", SpellElement.Frost), Shared().Concat(new State[]
		{
			Talk<NeveTalk>("Neve", (TextMarker.NeveDialogueChannel, nameof(NeveTalk.FollowingFog)), (TextMarker.NeveArchCast, nameof(NeveTalk.ArchCast)),
				(TextMarker.NeveDialogueDefeat, nameof(BossTalk.Defeat))),
			Casts<NeveCast>(MachineMarker.Neve, shards), State<NeveEvaluator>(), State<CastIceFog>().Set("iceFog", Cast(MachineMarker.Neve, Fog(), 1)),
			Scripted<NeveScriptedCast>(Season.Winter, circle, new[] { Cast(MachineMarker.Neve, Fog(), 1) }, new[] { Vector2.zero, new Vector2(8, 0) }),
			State<NeveIceShardHell>().Set("castTime", 1f).Set("iceShards", Cast(MachineMarker.Neve, ProjectileCast("NeveIceShard", SpellEnum.StaticCharge, 1), 1)),
		}).ToArray());

		// Parthax: blood darts and orbs it pays for with its own blood, its drain, the orbs as its shield, the blood pool with its minions.
		var parthax = Boss(MachineMarker.Parthax, "Parthax", Boss("Parthax", SpellElement.Blood), Shared().Concat(new State[]
		{
			Talk<ParthaxTalk>("Parthax", (TextMarker.ParthaxDrain, nameof(ParthaxTalk.StartDrain)), (TextMarker.ParthaxDialogueChannel, nameof(ParthaxTalk.OrbsToShield)),
				(TextMarker.ParthaxBloodpool, nameof(ParthaxTalk.BloodPoolEnemies)), (TextMarker.ParthaxDialogueDefeat, nameof(BossTalk.Defeat)))
				.Set("drainCast", Cast(MachineMarker.Parthax, Spell<EnemyDrain>("ParthaxDrain"), 1))
				.Set("transformedAnimator", new RuntimeAnimatorController { name = "ParthaxTransformed", animationClips = new[] { new AnimationClip { name = "ParthaxTransform" } } }),
			Casts<ParthaxCast>(MachineMarker.Parthax, dart), State<ParthaxCastEvaluator>(),
			Scripted<ParthaxScriptedCast>(Season.Blood, circle, new SpellCast[0]),
			State<ParthaxOrbSpawn>().Set("spell", Cast(MachineMarker.Parthax, Orb(dart), 1)).Set("positions", new[] { new Vector2(-6, 4), new Vector2(6, 4), new Vector2(-6, -4), new Vector2(6, -4) }),
			State<ParthaxOrbPulse>(), State<ParthaxAvoid>(),
		}).ToArray());
		var pool = parthax.Prefab.gameObject.Child("BloodPool", false);
		pool.Add<SpriteRenderer>().sprite = Placeholder.Sprite("BloodPool");
		parthax.Prefab.DontDestroyChildOnDeath.Add(pool);

		return new[] { terrarian, ashbel, elymas, neve, parthax };
	}

	/// <summary>A boss's kind: the plain kind with a health bar above its larger body.</summary>
	static EnemyKind Boss(MachineMarker mark, string name, EnemyInfo info, State[] states)
	{
		var kind = Kind(mark, name, info, states);
		kind.Prefab.GetComponent<CapsuleCollider2D>().size = new Vector2(1.2f, 2.6f);
		return kind;
	}

	static EnemyInfo Boss(string name, SpellElement element) => Info(element, 150, 3, 2, 4, 2).Special(0, 20, 0, false);

	static DamageReaction Reaction(MachineMarker boss, params int[] thresholds) => new DamageReaction().Set("BossMark", boss)
		.Set("minDamageCount", 3).Set("maxDamageCount", 6).Set("percentageReactions", thresholds.ToList());

	/// <summary>A boss's talk: a face, a line and a listener per entry (the last one's is Defeat).</summary>
	static T Talk<T>(string boss, params (TextMarker line, string listener)[] entries) where T : BossTalk
	{
		var talk = State<T>();
		var events = entries.Select(e =>
		{
			var done = new UnityEvent();
			EngineHost.AddPersistentListener(done, talk, e.listener);
			return done;
		}).ToList();
		return talk.Set("facesForSpeech", entries.Select(_ => Placeholder.Sprite(boss + "Face")).ToList())
			.Set("markers", entries.Select(e => e.line).ToList()).Set("dialogueListening", events);
	}

	static T Casts<T>(MachineMarker boss, EnemySpell spell) where T : BossCast => State<T>().Set("casts", new List<SpellCast> { Cast(boss, spell, 2.5f) });

	/// <summary>A scripted cast: the circle under the boss, its season's minions and where they come, a cast and its targets per entry.</summary>
	static T Scripted<T>(Season season, FadeOut circle, SpellCast[] casts, params Vector2[][] targets) where T : ScriptedBossCast => State<T>()
		.Set("circlePrefab", circle).Set("enemiesFromSeason", BossMinions[season].Distinct().ToList())
		.Set("enemyPositions", new List<Vector2> { new Vector2(-8, 6), new Vector2(8, 6), new Vector2(-8, -6), new Vector2(8, -6) })
		.Set("castsForScriptedEffect", casts.ToList()).Set("positionsForScriptedEffects", targets.Select(t => new VectorPack { SpawnPositions = t }).ToList());

	static T Spell<T>(string name, SpellEnum spell = SpellEnum.EarthSpikes, SpellType type = SpellType.Trap) where T : EnemySpell
	{
		var go = Build.Prefab(name);
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name);
		return go.Add<T>().Set("spellType", type).Set("spell", spell);
	}

	/// <summary>A trap under its target that hurts the player who stands in it.</summary>
	static EnemyTrapSpell TrapSpell(string name)
	{
		var trap = Spell<EnemyTrapSpell>(name);
		trap.Set("spriteRend", trap.GetComponent<SpriteRenderer>()).Set("childAnimator", Placeholder.Animator(trap.gameObject.Child(name + "Effect"), name, "Spawn"));
		var area = trap.gameObject.Add<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 1;
		return trap;
	}

	/// <summary>Ashbel's tornado: it follows the player after a wait, with a fire area beside Ashbel.</summary>
	static ScorchingTornado Tornado()
	{
		var fire = Build.Prefab("AshbelFireArea");
		fire.Add<CircleCollider2D>().isTrigger = true;
		var tornado = Spell<ScorchingTornado>("AshbelScorchingTornado", SpellEnum.Fireball);
		tornado.gameObject.Add<CircleCollider2D>().isTrigger = true;
		var sprite = tornado.GetComponent<SpriteRenderer>();
		sprite.enabled = false;
		tornado.gameObject.Add<Rigidbody2D>().gravityScale = 0;
		return tornado.Set("closeEffect", fire.Add<FireSpawnDamage>()).Set("spriter", sprite).Set("movement", tornado.gameObject.Add<Character>());
	}

	/// <summary>Elymas's pull towards the arena's middle.</summary>
	static EnemyPullArchSpell Pull()
	{
		var pull = Spell<EnemyPullArchSpell>("ElymasForcePull", SpellEnum.StaticCharge);
		Placeholder.Animator(pull.gameObject, "ElymasForcePull", "Pull");
		var area = pull.gameObject.Add<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 6;
		return pull;
	}

	/// <summary>Neve's fog: it wanders between points and follows the player, and freezes who stands in it.</summary>
	static IceFog Fog()
	{
		var fog = Spell<IceFog>("NeveIceFog", SpellEnum.IceShards).Set("damageTime", 1f)
			.Set("positionsAvailable", new[] { new Vector2(-10, 6), new Vector2(10, 6), new Vector2(10, -6), new Vector2(-10, -6) });
		var area = fog.gameObject.Add<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 2;
		return fog;
	}

	/// <summary>Parthax's orb: it casts darts, circles Parthax as a shield and pulses.</summary>
	static BloodOrb Orb(EnemySpell dart)
	{
		var orb = Spell<BloodOrb>("ParthaxBloodOrb", SpellEnum.BloodDart);
		var area = orb.gameObject.Add<CircleCollider2D>();
		area.isTrigger = true;
		area.radius = 0.5f;
		return orb.Set("MyCol", area).Set("bloodOrbCast", Cast(MachineMarker.Parthax, dart, 1)).Set("orbitSpeed", 2f).Set("orbitDistance", 2.5f);
	}

	/// <summary>The bosses' challenges, made after the arch spells they reward (Assets.ArchSpells.cs).</summary>
	static void BossChallenges()
	{
		var bosses = new (string name, Season season, TextMarker title, TextMarker info, TextMarker weakness, MachineMarker boss, ArchSpellItem arch)[]
		{
			("Spring5", Season.Spring, TextMarker.SpringBoss, TextMarker.ChallengeInfoMounorian, TextMarker.ChallengeInfoMounorianWeakness, MachineMarker.Terrarian,
				ArchSpellNamed("BloomSpell")),
			("Summer5", Season.Summer, TextMarker.SummerBoss, TextMarker.ChallengeInfoFeykir, TextMarker.ChallengeInfoFeykirWeakness, MachineMarker.Ashbel,
				ArchSpellNamed("HeatWave")),
			("Fall5", Season.Fall, TextMarker.FallBoss, TextMarker.ChallengeInfoNereus, TextMarker.ChallengeInfoNereusWeakness, MachineMarker.Elymas,
				ArchSpellNamed("GravityPull")),
			("Winter5", Season.Winter, TextMarker.WinterBoss, TextMarker.ChallengeInfoHrist, TextMarker.ChallengeInfoHristWeakness, MachineMarker.Neve,
				ArchSpellNamed("AbsoluteZero")),
			("Blood5", Season.Blood, TextMarker.BloodBoss, TextMarker.ChallengeInfoParthax, TextMarker.ChallengeInfoParthaxWeakness, MachineMarker.Parthax,
				ArchSpellNamed("BloodPool")),
		};
		foreach (var b in bosses)
			Challenge(b.name, b.season, 5, b.title, b.info, b.weakness, 10 + 5 * (int)b.season, Wave(Spawn(b.boss, 90, 50)))
				.Set("IsBossChallenge", true).Set("BossNpcImage", Placeholder.Sprite(b.boss + "Portrait")).Set("archSpellToUnlock", b.arch);
	}

	/// <summary>Functions' boss rows: a light or blood choice is recorded per boss name.</summary>
	static BossEntry[] BossEntries() => new[] { "Terrarian", "Ashbel", "Elymas", "Neve", "Parthax" }.Select(n => new BossEntry().Set("BossName", n)).ToArray();
}
