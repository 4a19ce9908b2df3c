using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	/// <summary>A save at this season's fifth challenge, loaded into the Lobby, then the board's fifth entry into the Arena.</summary>
	static System.IO.StringWriter IntoTheBossFight(string folder, Season season)
	{
		var output = new System.IO.StringWriter();
		HostRunner.Boot(folder, output);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		SeasonManager.Instance.CurrentSeason = season;
		SeasonManager.Instance.ReachInSeason = 5;
		GameManager.Instance.LoadGame();
		Run("wait 6", "hold W", "wait 1.2", "release W", "hold D", "wait 0.6", "release D", "wait 0.5", "press F", "wait 2", "press F", "wait 1");
		Run("click " + season + "Button", "wait 0.5", "click ChallengeButton(Clone)#5", "wait 9", "press Space", "wait 6");
		return output;
	}

	static string Dialogue() => HostRunner.Screen().Split('\n').FirstOrDefault(l => l.Contains("DialogueBox/DialogueText: "));

	/// <summary>Hits the boss and kills its minions, and goes through each line it says, until it kneels; the lines said.</summary>
	static List<string> FightToTheKneel(Enemy boss)
	{
		var lines = new List<string>();
		// The player is kept from harm (the game's cheat): the fight's length is not the player's to survive here.
		var invincible = typeof(Player).GetField("cheatInvincible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		invincible.SetValue(null, true);
		for (int i = 0; i < 600 && boss.ActiveState != BossDeath.Instance; i++)
		{
			if (Dialogue() != null)
			{
				Run("wait 1.5");
				var line = Dialogue();
				if (!lines.Contains(line)) lines.Add(line);
				Run("press F", "wait 0.3");
				continue;
			}
			foreach (var minion in GameManager.Instance.EnemiesInArena.Where(e => e != boss).ToList()) minion.TakeDamage(1000, new[] { SpellElement.Fire });
			// As the player's shots would: not while it talks, nor while its body is gone (Parthax's blood pool).
			if (!(boss.ActiveState is BossTalk) && boss.Collider2D.enabled) boss.TakeDamage(12, new[] { SpellElement.Light });
			Run("wait 0.4");
		}
		invincible.SetValue(null, false);
		return lines;
	}

	[Theory]
	[InlineData(Season.Spring, MachineMarker.Terrarian, "Bloom", "TerrarianFormShift")]
	[InlineData(Season.Summer, MachineMarker.Ashbel, "Scorching Tornado", "AshbelArchCast")]
	[InlineData(Season.Fall, MachineMarker.Elymas, "Force Pull", "ElymasHailstormThree")]
	[InlineData(Season.Winter, MachineMarker.Neve, "Absolute Zero", "NeveArchCast")]
	[InlineData(Season.Blood, MachineMarker.Parthax, "Blood Pool", "ParthaxBloodpool")]
	public void ABossFightsThroughItsTalksToItsKneelAndItsArchSpellIsTheReward(Season season, MachineMarker mark, string arch, string talk)
	{
		IntoTheBossFight(StartTests.NewFolder(), season);
		var boss = Object.FindObjectsOfType<Enemy>().Single(e => e.TargetMachine == mark && e.gameObject.activeInHierarchy);
		var lines = FightToTheKneel(boss);
		Assert.Equal(mark + "Appearance", lines[0].Split(": ")[1]);
		Assert.Contains(lines, l => l.EndsWith(": " + talk));
		Assert.EndsWith(": " + mark + "DialogueDefeat", lines.Last());
		Run("wait 7");
		Assert.Equal(BossDeath.Instance, boss.ActiveState);
		Assert.True(boss.Anim.GetCurrentAnimatorStateInfo(0).IsName("Kneel"));
		Assert.DoesNotContain(boss, GameManager.Instance.EnemiesInArena);
		// Blood's boss gives no spell on its panel (RewardController leaves Blood's challenges out of the spell step).
		var spell = HostRunner.Screen().Split('\n').Where(l => l.Contains("RewardPanel/SpellName: "));
		if (season == Season.Blood) Assert.Empty(spell);
		else Assert.Contains(spell, l => l.EndsWith("RewardPanel/SpellName: Arch spell learned - " + arch + "\\n" + arch.Replace(" ", "") switch
		{
			"ScorchingTornado" => "ScorchingtornadoDesc", "AbsoluteZero" => "AbsolutZeroDesc", "BloodPool" => "BloodpoolDesc", var name => name + "Desc",
		}));
	}
}
