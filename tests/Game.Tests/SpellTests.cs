using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Casting the spells of each kind at an enemy, with the runes that change them and the status effects they give.</summary>
public class SpellTests
{
	static StringWriter output;

	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	static string Screen() => HostRunner.Screen();

	/// <summary>
	/// The fixture: a loaded save whose bar holds the spell with these runes, the fall into the Lobby, and a training
	/// target there: an earth golem of 100 health that stands still, x units right of the player (at 0 -2).
	/// </summary>
	static Enemy Room(SpellEnum spell, float x = 4, params string[] runes)
	{
		HostRunner.Boot(StartTests.NewFolder(), output = new StringWriter());
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		var bar = SpellbarManager.Instance.SpellBar;
		bar.ClearAll();
		bar.AddActiveSpell(new SpellComposition(GameManager.StaticData.Spells.Single(s => s.SpellPrefab.Spell == spell),
			runes.Select(r => GameManager.StaticData.Runes.Single(rune => rune.name == r)).ToArray()));
		GameManager.Instance.LoadGame();
		Run("wait 6");
		HostAssets.Enemies.Single(k => k.Mark == MachineMarker.EarthGolem).Info.Set("moveSpeed", 0f).Set("maxHealth", 100);
		return Golem(x);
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
		Assert.Contains("image PlayerUI(Clone)/Spellbar/SpellSpawnPoint1/SpellBarItem(Clone)/CastingIndicator(Clone)", Screen());
		Run("wait 0.4");

		var screen = Screen().Split('\n');
		Assert.Contains("text FlyingLabel(Clone): - 12", screen); // the cost
		Assert.Contains("text FlyingLabel(Clone): - 15", screen); // 14 and the player's level
		Assert.Contains("image PlayerUI(Clone)/Spellbar/SpellSpawnPoint1/SpellBarItem(Clone)/SpellOverlay(Clone)", screen);
		Assert.Contains("object LandWight(Clone) at 4 -2 health 85/100", screen);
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
		Assert.DoesNotContain("text FlyingLabel(Clone): - 15", Screen());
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
	public void ABurnRuneSetsTheEnemyBurning()
	{
		var golem = Room(SpellEnum.MagmaShot, 4, "Burn");
		Cast(4, -2, 0.5f);
		Assert.Equal(83, golem.CurrentHealth);
		Run("wait 3.5");
		Assert.Equal(71, golem.CurrentHealth); // six ticks of 2
		Assert.Contains("text FlyingLabel(Clone): - 2", Screen());
	}
}
