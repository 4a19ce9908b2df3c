using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Casting the spells of each kind at an enemy, with the runes that change them and the status effects they give.</summary>
public class SpellTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	static string Screen() => HostRunner.Screen();

	/// <summary>
	/// The fixture: a loaded save whose bar holds the spell with these runes, the fall into the Lobby, and a training
	/// target there: an earth golem of 100 health that stands still, x units right of the player (at 0 -2). Mana does not
	/// come back by itself here.
	/// </summary>
	static Enemy Room(SpellEnum spell, float x = 4, params string[] runes)
	{
		SaveWithBar((spell, runes));
		GameManager.Instance.LoadGame();
		Run("wait 6");
		HostAssets.Enemies.Single(k => k.Mark == MachineMarker.EarthGolem).Info.Set("moveSpeed", 0f).Set("maxHealth", 100);
		GameManager.Player.Set("manaRegTick", 0);
		return Golem(x);
	}

	/// <summary>A new save in slot 0, loaded, whose bar holds these spells, each with its runes (by name).</summary>
	static void SaveWithBar(params (SpellEnum spell, string[] runes)[] spells)
	{
		HostRunner.Boot(StartTests.NewFolder(), System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		var bar = SpellbarManager.Instance.SpellBar;
		bar.ClearAll();
		foreach (var (spell, runes) in spells)
			bar.AddActiveSpell(new SpellComposition(GameManager.StaticData.Spells.Single(s => s.SpellPrefab.Spell == spell),
				runes.Select(r => GameManager.StaticData.Runes.Single(rune => rune.name == r)).ToArray()));
	}

	/// <summary>An earth golem, prewarmed into the pool and spawned from it as the Loading scene and the waves do.</summary>
	static Enemy Golem(float x, float y = -2)
	{
		var prefab = HostAssets.EnemyPrefab(MachineMarker.EarthGolem);
		UnityObjectPool.Spawn(prefab, true, true, true);
		Run("wait 0.1");
		var golem = UnityObjectPool.Spawn(prefab);
		golem.transform.position = new Vector3(x, y, 0);
		Run("wait 1");
		return golem;
	}

	static void Cast(float x, float y, float seconds) => Run("mouse " + x + " " + y, "press Mouse0", "wait " + seconds);

	[Fact]
	public void AMagmaShotCastAtTheEnemyCostsManaShowsTheCooldownAndHurtsIt()
	{
		var golem = Room(SpellEnum.MagmaShot);

		Run("mouse 4 -2", "press Mouse0", "wait 0.1");
		Assert.Contains("SpellSpawnPoint1/SpellBarItem(Clone)/CastingIndicator(Clone)\n", Screen());
		Run("wait 0.4");

		var screen = Screen();
		Assert.Contains("FlyingLabel(Clone): - 12\n", screen); // the cost
		Assert.Contains("FlyingLabel(Clone): - 15\n", screen); // 14 and the player's level
		Assert.Contains("SpellSpawnPoint1/SpellBarItem(Clone)/SpellOverlay(Clone)\n", screen);
		Assert.Contains("object LandWight(Clone) at 4 -2 health 85/100\n", screen);
		Assert.Equal(88, GameManager.Player.CurrentMana);
	}

	[Theory]
	[InlineData(SpellEnum.IceShards, 4, 64)]    // Projectile: three shots of 12 (frost hurts earth 5 more)
	[InlineData(SpellEnum.Meteor, 4, 74)]       // Strike: lands where aimed
	[InlineData(SpellEnum.EarthSpikes, 4, 73)]  // Trap: three ticks of 9 once the golem stands in it
	[InlineData(SpellEnum.FlameDash, 4, 82)]    // FlameDash: the player dashes through, the tail burns twice
	[InlineData(SpellEnum.FrostShield, 1.5f, 52)] // Follower: the three shards circling the player touch the golem
	[InlineData(SpellEnum.Firenova, 2, 84)]     // Pulse: the nova around the player
	public void EachKindOfSpellHurtsTheEnemy(SpellEnum spell, float x, int health)
	{
		var golem = Room(spell, x);
		Cast(x, -2, 3);
		Assert.Equal(health, golem.CurrentHealth);
	}

	[Fact]
	public void TooLittleManaARunningCooldownOrAChannelRefusesTheCast()
	{
		var golem = Room(SpellEnum.Meteor);
		GameManager.Player.CurrentMana = 14; // the cost is 15
		Cast(4, -2, 1);
		Assert.DoesNotContain("FlyingLabel(Clone): - 15\n", Screen());
		Run("wait 1");
		Assert.Equal(100, golem.CurrentHealth);

		GameManager.Player.CurrentMana = 100;
		Run("mouse 4 -2", "press Mouse0", "wait 0.4", "press Mouse0", "wait 1", "press Mouse0", "wait 2"); // in the channel, then cooling down
		Assert.Equal(74, golem.CurrentHealth);
	}

	[Theory]
	[InlineData("Stun", "EnemyStunned")]
	[InlineData("Snare", "EnemyRooted")]
	[InlineData("Fear", "EnemyFear")]
	[InlineData("Blind", "EnemyBlind")]
	[InlineData("Polymorph", "EnemyChicken")]
	public void AStatusRunesHitPutsTheEnemyInItsStateForAWhile(string rune, string state)
	{
		var golem = Room(SpellEnum.MagmaShot, 4, rune);
		Cast(4, -2, 0.5f);
		Assert.Equal(state, golem.ActiveState.StateName);
		Run("wait 4");
		Assert.Equal("EnemyMovement", golem.ActiveState.StateName);
	}

	[Fact]
	public void FourOfOneRuneSetOffItsSpecial()
	{
		var log = Logged(() =>
		{
			Room(SpellEnum.MagmaShot, 4, "Burn", "Burn", "Burn", "Burn");
			Cast(4, -2, 0.5f);
		});
		Assert.Contains("Burn 4", log);
	}

	[Fact]
	public void ABurnRuneSetsTheEnemyBurning()
	{
		var golem = Room(SpellEnum.MagmaShot, 4, "Burn");
		Cast(4, -2, 0.5f);
		Assert.Equal(83, golem.CurrentHealth);
		Run("wait 3.5");
		Assert.Equal(71, golem.CurrentHealth); // six ticks of 2
		Assert.Contains("FlyingLabel(Clone): - 2\n", Screen());
	}

	[Theory]
	[InlineData(SpellEnum.MagmaShot, "Explosion", 4, 78)]    // the hit explodes for 5 more
	[InlineData(SpellEnum.MagmaShot, "Volley", 2.5f, 66)]    // a second shot (up to 20 degrees off), paid again
	[InlineData(SpellEnum.Meteor, "PostImpact", 4, 62)]      // two shots burst out of the strike
	[InlineData(SpellEnum.Meteor, "DoubleStrike", 4, 44)]    // a second strike, for half the cost
	[InlineData(SpellEnum.EarthSpikes, "DoubleDown", 4, 60)] // the first tick hits twice
	public void AnEffectRuneAddsToTheDamageOfItsKindOfSpell(SpellEnum spell, string rune, float x, int health)
	{
		var golem = Room(spell, x, rune);
		Cast(x, -2, 3);
		Assert.Equal(health, golem.CurrentHealth);
	}

	[Fact]
	public void AHomingShotBendsToTheEnemy()
	{
		var golem = Room(SpellEnum.MagmaShot, 8, "Homing");
		Cast(8, -0.7f, 1.5f); // straight on, the shot would pass over it
		Assert.Equal(83, golem.CurrentHealth);
	}

	[Fact]
	public void APiercingShotHitsTheEnemyBehindToo()
	{
		var golem = Room(SpellEnum.MagmaShot, 3, "PiercingProjectile");
		var behind = Golem(6);
		Cast(3, -2, 1);
		Assert.Equal(83, golem.CurrentHealth);
		Assert.Equal(83, behind.CurrentHealth);
	}

	[Fact]
	public void AFastTravelShotFliesFasterOnceItsSpellComesBackFromThePool()
	{
		Room(SpellEnum.MagmaShot, 20, "FastTravel");
		float ShotAfterASecond()
		{
			Cast(20, -2, 1); // the shot leaves 0.3 s before the end of the channel (0.4 s)
			return Object.FindObjectsOfType<PlayerProjectile>().Single().transform.position.x;
		}
		var first = ShotAfterASecond();
		Run("wait 4");
		Assert.Equal(1.5f, ShotAfterASecond() / first, 1);
	}

	[Fact]
	public void ASuctionTrapPullsTheEnemyToItsMiddle()
	{
		var golem = Room(SpellEnum.EarthSpikes, 5, "Suction");
		Cast(4, -2, 2);
		Assert.Equal(4, golem.transform.position.x, 1);
	}

	[Fact]
	public void AnEnemyASuctionTrapHeldMovesAgainOnceTheTrapIsGone()
	{
		var golem = Room(SpellEnum.EarthSpikes, 5, "Suction");
		Cast(4, -2, 3); // the trap lasts 1 s, the pull 1.5 s
		Assert.True(golem.AIPath.canMove);
	}

	[Fact]
	public void ASuctionTrapFromThePoolLeavesTheEnemyItPulledBeforeWhereItWas()
	{
		var golem = Room(SpellEnum.EarthSpikes, 5, "Suction");
		Cast(4, -2, 3);
		Golem(-6);
		Cast(-5, -2, 3); // the same trap, back from the pool, pulls only the new golem
		Assert.Equal(4, golem.transform.position.x, 1);
	}

	[Fact]
	public void FollowerRunesKeepTheShardsLongerAndLetThemBlockTwiceOnceTheSpellComesBackFromThePool()
	{
		Room(SpellEnum.FrostShield, 20, "ShieldDuration", "DoubleShield");
		Cast(20, -2, 9); // they last 8 s
		Assert.Empty(Object.FindObjectsOfType<PlayerFollower>());
		Cast(20, -2, 9);
		var shards = Object.FindObjectsOfType<PlayerFollower>();
		Assert.Equal(3, shards.Length);
		Assert.All(shards, shard => Assert.Equal(1, shard.Get<int>("ExtraHits")));
		Run("wait 2");
		Assert.Empty(Object.FindObjectsOfType<PlayerFollower>());
	}

	[Fact]
	public void PulseRunesCastItFasterForMoreManaRegainManaOnHitsAndStopShots()
	{
		var golem = Room(SpellEnum.Firenova, 2, "SwiftAttack", "IncreasedMindCapacity", "Protector");
		Run("mouse 2 -2", "press Mouse0", "wait 0.2");
		Assert.Contains("FlyingLabel(Clone): - 22\n", Screen()); // the channel's 0.6 s less 0.15: cast already
		var shot = new GameObject("EnemyShot") { tag = "EnemyShot" };
		shot.transform.position = new Vector3(-4, -2, 0);
		shot.AddComponent<CircleCollider2D>().isTrigger = true;
		shot.AddComponent<Rigidbody2D>().gravityScale = 0;
		var projectile = shot.AddComponent<Projectile>();
		projectile.Damage = 10;
		projectile.AliveTime = 5;
		projectile.TargetPos = new Vector3(0, -2, 0);
		Run("wait 1");
		Assert.Equal(78, golem.CurrentHealth); // 16 and 2 for each rune
		Assert.Equal(80, GameManager.Player.CurrentMana); // 100 - 22 + 2
		Assert.False(shot);
		Assert.Equal(150, GameManager.Player.CurrentHealth);
	}

	[Fact]
	public void LightRunesBlessThePlayerAndSendASpiritOnceTheSpellComesBackFromThePool()
	{
		var golem = Room(SpellEnum.MagmaShot, 4, "Blessing", "SpiritualAlly");
		Cast(4, -2, 1);
		Assert.True(GameManager.Player.Invincible);
		Assert.Contains("object BlessingShield(Clone)", Screen());
		Run("wait 4");
		Cast(4, -2, 3);
		Assert.Equal(100 - 19 - 19 - 5, golem.CurrentHealth); // two shots and the spirit's blow
	}

	[Theory]
	[InlineData("Longelivity", 20)] // 15 s and 5 more
	[InlineData("Rage", 9)]         // 6 s less, hitting harder
	public void SummonRunesChangeHowLongTheAllyStays(string rune, float seconds)
	{
		Room(SpellEnum.grootslang, 20, rune);
		Cast(2, -2, seconds); // it comes 0.7 s after the click
		Assert.Single(GameManager.Instance.AlliesInArena);
		Run("wait 2");
		Assert.Empty(GameManager.Instance.AlliesInArena);
	}

	[Fact]
	public void FourLongelivityRunesAddTheirExtraHealthOnceAlsoWhenTheAllyComesBackFromThePool()
	{
		Room(SpellEnum.grootslang, 20, "Longelivity", "Longelivity", "Longelivity", "Longelivity");
		UnityObjectPool.Despawn(SpellbarManager.Instance.SpellBar.ActiveSpells[0].PrewarmSpellObject(), true); // as the Loading scene does
		Cast(2, -2, 2);
		var ally = Object.FindObjectOfType<Ally>();
		Assert.Equal(80 + 20, ally.MaxHealth);
		Run("wait 30"); // 15 s, 5 and 2 for each of the three more runes, then its death
		Cast(2, -2, 2);
		Assert.Equal(80 + 20, ally.MaxHealth);
	}

	[Fact]
	public void AVivusRuneShieldsThePlayerFromTheNextBlow()
	{
		Room(SpellEnum.grootslang, 20, "Vivus");
		Cast(2, -2, 1.5f);
		Assert.Contains("object VivusShield(Clone) at 0 -2", Screen());
		GameManager.Player.TakeDamage(10, GameManager.Instance.EnemiesInArena.Single());
		Assert.Equal(150, GameManager.Player.CurrentHealth);
	}

	[Fact]
	public void AfterAPulseThePlayerWalksAgainAndAPulseFromThePoolHoldsOtherCastsWhileItLasts()
	{
		Room(SpellEnum.Firenova, 20);
		Cast(20, -2, 3); // the nova lasts 2 s and holds the player still
		var at = GameManager.Player.transform.position.x;
		Run("hold D", "wait 0.5", "release D");
		Assert.InRange(GameManager.Player.transform.position.x - at, 2, 7);

		Cast(20, -2, 1);
		Assert.True(GameManager.Player.ContinuationSpellActive);
		Run("wait 2");
		Assert.False(GameManager.Player.ContinuationSpellActive);
	}

	[Fact]
	public void SpellsWarmedUpOnTheLoadingScreenWaitInThePoolAndTheArenasFirstCastTakesOneWithItsRune()
	{
		var log = Logged(() =>
		{
			SaveWithBar((SpellEnum.MagmaShot, new[] { "Stun" }), (SpellEnum.FrostShield, new string[0]), (SpellEnum.FlameDash, new string[0]));
			GameManager.Instance.LoadGame();
			Run("wait 6", "hold W", "wait 1.2", "release W", "hold D", "wait 0.6", "release D", "wait 0.5", "press F", "wait 2", "press F", "wait 1"); // to the arena guard
			Run("click SpringButton", "wait 0.5", "click ChallengeButton(Clone)", "wait 9", "press Space", "wait 6", "press F", "wait 1", "press F", "wait 1");
			var golem = Object.FindObjectOfType<Enemy>();
			Cast(0, 8, 1); // it comes down from above
			Assert.Equal("EnemyStunned", golem.ActiveState.StateName);
		});
		Assert.DoesNotContain("Exception", log);
	}

	/// <summary>What the game prints (Debug.Log goes to the console) while run runs.</summary>
	internal static string Logged(System.Action run)
	{
		var console = System.Console.Out;
		var log = new StringWriter();
		System.Console.SetOut(log);
		try { run(); }
		finally { System.Console.SetOut(console); }
		return log.ToString();
	}
}
