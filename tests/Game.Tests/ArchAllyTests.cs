using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The arch spells, charged by kills and cast with the right mouse button, and the summoned allies, in the Arena.</summary>
public class ArchAllyTests
{
	static StringWriter output;

	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	static string[] Screen() => HostRunner.Screen().Split('\n');

	/// <summary>
	/// The fixture: a loaded save whose bar holds Fireball, Magma Shot, Meteor and the summon (four spells: the arch slot comes
	/// after them) and the arch spell; the Arena through the guard's board, whose first challenge holds two earth golems of
	/// 100 health standing still at -5 8.66 and 5 8.66.
	/// </summary>
	static Enemy[] Arena(string arch = null, SpellEnum summon = SpellEnum.FlameDash)
	{
		HostRunner.Boot(StartTests.NewFolder(), output = new StringWriter());
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		var bar = SpellbarManager.Instance.SpellBar;
		foreach (var spell in new[] { SpellEnum.MagmaShot, SpellEnum.Meteor, summon })
			bar.AddActiveSpell(new SpellComposition(GameManager.StaticData.Spells.Single(s => s.SpellPrefab.Spell == spell), new Rune[4]));
		if (arch != null) bar.SetArchSpell(HostAssets.ArchSpellNamed(arch));
		GameManager.Instance.LoadGame();
		Run("wait 6");
		HostAssets.Enemies.Single(k => k.Mark == MachineMarker.EarthGolem).Info.Set("moveSpeed", 0f).Set("maxHealth", 100);
		GameManager.StaticData.Challenges.Single(c => c.Season == Season.Spring && c.ChallengeId == 1).Waves = new[]
		{
			new Wave().Set("spawns", new[] { 120, 60 }.Select(a => new WaveSpawn().Set("enemyPrefab", HostAssets.EnemyPrefab(MachineMarker.EarthGolem)).Set("placementAngle", a).Set("placementDistance", 50)).ToArray()),
		};
		ArenaTests.TalkToTheGuard();
		ArenaTests.PickTheSpringChallenge();
		Run("wait 1");
		return GameManager.Instance.EnemiesInArena.ToArray();
	}

	/// <summary>Kills as EnemyDeath counts them: the player's count and the HUD's charge.</summary>
	static void Kills(int n)
	{
		for (int i = 0; i < n; i++)
		{
			GameManager.Player.EnemiesKilled++;
			GameManager.Player.PlayerUI.UpdateCharge();
		}
	}

	static RectTransform Charge() => GameManager.Player.PlayerUI.Get<RectTransform>("archSpellCharge");

	const string ArchOverlay = "image PlayerUI(Clone)/UIForeground/ArchSpellLocation/SpellBarItem(Clone)/SpellOverlay(Clone)";

	[Fact]
	public void WithTwentyKillsTheRightButtonCastsTheArchSpellOnTheEnemiesAndTheChargeEmpties()
	{
		var golems = Arena("AbsoluteZero");
		Kills(19);
		Run("press Mouse1", "wait 0.5");
		Assert.DoesNotContain(Screen(), l => l.Contains("ArchSpellCircle"));
		Assert.Contains(ArchOverlay, Screen());

		Kills(1);
		Run("wait 0.1");
		Assert.Equal(5, Charge().sizeDelta.y);
		Assert.DoesNotContain(ArchOverlay, Screen());
		Run("press Mouse1", "wait 0.5");
		var screen = Screen();
		Assert.Contains("object ArchSpellCircle(Clone) at 0 -0.92", screen);
		Assert.Contains("object Blizzard(Clone) at 0 0.18", screen);
		Assert.Equal(2, screen.Count(l => l.StartsWith("object AbsoluteZeroEffect(Clone)")));
		Assert.All(golems, g => Assert.Same(EnemyFrozen.Instance, g.ActiveState));
		Assert.Equal(0, GameManager.Player.EnemiesKilled);
		Assert.Equal(0, Charge().sizeDelta.y);
		Assert.Contains(ArchOverlay, screen);

		// The thaw hurts: 20 of frost, and earth takes 5 more of it.
		Run("wait 4");
		Assert.Contains("object LandWight(Clone) at -5 8.66 health 75/100", Screen());
		Assert.All(golems, g => Assert.Equal("EnemyMovement", g.ActiveState.StateName));
	}

	/// <summary>Six and a half seconds after the cast, the left golem's health and where it stands (from -5 8.66).</summary>
	[Theory]
	[InlineData("BloodPool", 64, -5)]     // four ticks of 9 (8 and the player's level)
	[InlineData("BloomSpell", 64, -5)]    // the tree's thorns reach both golems
	[InlineData("GravityPull", 74.38, -3.49)] // pulled toward the middle, hurt more each tick
	[InlineData("HeatWave", 79, -5)]      // the tornado goes for the left golem
	[InlineData("SpiritSignal", 70, -5)]  // the light's rays each second
	public void EachArchSpellDoesItsWorkOnTheEnemies(string arch, float health, float x)
	{
		var golems = Arena(arch);
		Kills(20);
		Run("press Mouse1", "wait 6.5");
		Assert.Equal(health, golems[0].CurrentHealth, 1);
		Assert.Equal(x, golems[0].transform.position.x, 1);
		Assert.Equal(0, GameManager.Player.EnemiesKilled);
	}

	[Theory]
	[InlineData(SpellEnum.grootslang)]
	[InlineData(SpellEnum.Cherufe)]
	[InlineData(SpellEnum.Hrimthur)]
	[InlineData(SpellEnum.Lampetia)]
	[InlineData(SpellEnum.Charybdis)]
	[InlineData(SpellEnum.Reaper)]
	public void ASummonedAllyComesGoesForTheEnemiesHurtsThemAndIsGoneAfterItsTime(SpellEnum summon)
	{
		var golems = Arena(null, summon);
		Run("press Alpha4", "mouse 0 5", "press Mouse0", "wait 1");
		Assert.Contains(Screen(), l => l.StartsWith("object " + summon + "(Clone) at 0 2.18 health "));
		Run("wait 10");
		var ally = GameManager.Instance.AlliesInArena.Single();
		Assert.NotEqual(new Vector3(0, 2.18f), ally.transform.position);
		Assert.Contains(golems, g => g.CurrentHealth < 100);
		Run("wait 6"); // 15 s alive from its spawn, then its death
		Assert.DoesNotContain(Screen(), l => l.StartsWith("object " + summon));
		Assert.Empty(GameManager.Instance.AlliesInArena);
	}
}
