/*
 * Drives the boss fights and the endings through the host runner. IntoTheBossFight boots a fresh
 * save, sets it to a season's fifth challenge, walks the player to the guard and enters the Arena
 * through the board's fifth button. FightToTheKneel then alternates between paging through the
 * boss's dialogue and damaging the boss and its minions, until the boss reaches BossDeath.
 * BossTests checks the lines, the kneel and the reward panel for each season's boss. EndingTests
 * checks which ending each pair of Spirit Signal and Parthax choices gives, and follows the Blood
 * fight through the ending and credits. It then reboots on the same folder to read what was
 * written to disk. Every test boots first, because the runner's state is global.
 */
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
	internal static System.IO.StringWriter IntoTheBossFight(string folder, Season season)
	{
		// Returned so that callers such as EndingTests can search the scene-load log after the
		// fight.
		var output = new System.IO.StringWriter();
		HostRunner.Boot(folder, output);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		// Set after Load and before LoadGame, so the Lobby is entered in this season with five
		// challenges reached, which the board's fifth button (#5) needs.
		SeasonManager.Instance.CurrentSeason = season;
		SeasonManager.Instance.ReachInSeason = 5;
		GameManager.Instance.LoadGame();
		// The same walk and two F presses that EnemyKindTests uses to reach the arena guard and
		// open the board.
		Run("wait 6", "hold W", "wait 1.2", "release W", "hold D", "wait 0.6", "release D", "wait 0.5", "press F", "wait 2", "press F", "wait 1");
		// Picks the season's tab and then its fifth challenge, waits out Loading, presses Space
		// once the arrow shows, and waits into the Arena.
		Run("click " + season + "Button", "wait 0.5", "click ChallengeButton(Clone)#5", "wait 9", "press Space", "wait 6");
		return output;
	}

	/// <summary>
	/// Null when no dialogue text is on screen; FightToTheKneel treats null as the boss not
	/// talking.
	/// </summary>
	static string Dialogue() => HostRunner.Screen().Split('\n').FirstOrDefault(l => l.Contains("DialogueBox/DialogueText: "));

	/// <summary>Hits the boss and kills its minions, and goes through each line it says, until it kneels; the lines said.</summary>
	internal static List<string> FightToTheKneel(Enemy boss)
	{
		var lines = new List<string>();
		// The player is kept from harm (the game's cheat): the fight's length is not the player's to survive here.
		var invincible = typeof(Player).GetField("cheatInvincible", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static);
		invincible.SetValue(null, true);
		// The loop is capped at 600 rounds, so a boss that never dies ends the loop rather than
		// hanging the test. A round takes 0.4 s of game time, or 1.8 s when a line is shown.
		for (int i = 0; i < 600 && boss.ActiveState != BossDeath.Instance; i++)
		{
			if (Dialogue() != null)
			{
				// The line is read again after the wait, and that later text is what gets
				// recorded. A line still on screen over several rounds is kept only once.
				Run("wait 1.5");
				var line = Dialogue();
				if (!lines.Contains(line)) lines.Add(line);
				// F advances the talk, and continue skips all damage during that round.
				Run("press F", "wait 0.3");
				continue;
			}
			// 1000 fire damage to each minion, applied over a ToList snapshot rather than the live
			// EnemiesInArena list.
			foreach (var minion in GameManager.Instance.EnemiesInArena.Where(e => e != boss).ToList()) minion.TakeDamage(1000, new[] { SpellElement.Fire });
			// As the player's shots would: not while it talks, nor while its body is gone (Parthax's blood pool).
			if (!(boss.ActiveState is BossTalk) && boss.Collider2D.enabled) boss.TakeDamage(12, new[] { SpellElement.Light });
			Run("wait 0.4");
		}
		// The flag is static, so it is cleared here; otherwise it would carry into later tests in
		// the same process.
		invincible.SetValue(null, false);
		return lines;
	}

	/// <summary>
	/// Each season's boss, the arch spell named on its reward, and a talk line that must appear
	/// during its fight.
	/// </summary>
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
		// The text after the path prefix, split at ": ", must be the appearance line, and it must
		// be the first line recorded.
		Assert.Equal(mark + "Appearance", lines[0].Split(": ")[1]);
		Assert.Contains(lines, l => l.EndsWith(": " + talk));
		Assert.EndsWith(": " + mark + "DialogueDefeat", lines.Last());
		// Time for the kneel and the reward panel after the defeat line is paged away.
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

public class EndingTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	/// <summary>
	/// The index 0 to 3 follows Light or Blood first, by the Spirit Signal unlock, and then Lives
	/// or Dies. For example, false and true give 3, EndingBloodParthaxDies.
	/// </summary>
	[Theory]
	[InlineData(true, false, 0, "EndingLightParthaxLives1", "EndingLightParthaxLives")]
	[InlineData(true, true, 1, "EndingLightParthaxDies1", "EndingLightParthaxDies")]
	[InlineData(false, false, 2, "EndingBloodParthaxLives1", "EndingBloodParthaxLives")]
	[InlineData(false, true, 3, "EndingBloodParthaxDies1", "EndingBloodParthaxDies")]
	public void TheEndingFollowsSpiritSignalAndWhetherParthaxDied(bool spiritSignal, bool parthaxDead, int ending, string line, string picture)
	{
		HostRunner.Boot(StartTests.NewFolder(), System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		GameManager.StaticData.ArchSpells.Single(a => a.NameOfItem == TextMarker.SpiritSignalName).Unlocked = spiritSignal;
		Functions.Instance.GoodOrEvilChoice(parthaxDead, "Parthax");
		GameManager.Instance.SceneTransition("EndingScene");
		Run("wait 3");
		Assert.Equal(ending, PlayerInfo.Instance.Get<int>("Ending"));
		Assert.Contains("text EndingCanvas/TextBox/Text: " + line, HostRunner.Screen().Split('\n'));
		// Exactly one active Image named Ending... may show.
		Assert.Single(Object.FindObjectsOfType<UnityEngine.UI.Image>(), i => i.name.StartsWith("Ending") && i.gameObject.activeInHierarchy);
		Assert.NotNull(GameObject.Find("EndingCanvas/Book/" + picture));
	}

	/// <summary>After Parthax: a hit on him kneeling (blood) or the door (light) is saved; the door leads through the ending and the credits to the main menu.</summary>
	[Theory]
	[InlineData(true, 3, "EndingBloodParthaxDies")]
	[InlineData(false, 2, "EndingBloodParthaxLives")]
	public void TheChoiceAfterParthaxIsSavedAndTheDoorLeadsThroughTheEndingToTheCredits(bool hit, int ending, string lines)
	{
		// Kept so the same folder can be rebooted at the end to read the save back from disk.
		var folder = StartTests.NewFolder();
		var output = BossTests.IntoTheBossFight(folder, Season.Blood);
		var parthax = Object.FindObjectsOfType<Enemy>().Single(e => e.TargetMachine == MachineMarker.Parthax && e.gameObject.activeInHierarchy);
		BossTests.FightToTheKneel(parthax);
		Run("wait 7");
		// A hit on the kneeling Parthax is what records him as dead (ending 3); without it he
		// lives (ending 2).
		if (hit) parthax.TakeDamage(10, new[] { SpellElement.Fire });
		// Closes the reward panel and walks down to the door.
		Run("wait 1", "click CloseButton", "wait 1", "hold S", "wait 3", "release S", "wait 3");
		Assert.Contains("scene loaded: EndingScene", output.ToString());
		Assert.Contains("text EndingCanvas/TextBox/Text: " + lines + "1", HostRunner.Screen().Split('\n'));
		Run("press F", "wait 2");
		Assert.Contains("text EndingCanvas/TextBox/Text: " + lines + "2", HostRunner.Screen().Split('\n'));
		Run("press F", "wait 4");
		Assert.EndsWith("scene loaded: CreditScene", output.ToString().TrimEnd());
		Run("wait 1", "press Space", "wait 3");
		// Carriage returns are stripped first, so the last "scene loaded" line is compared
		// whatever the line endings are.
		Assert.EndsWith("scene loaded: MainMenu", output.ToString().TrimEnd().Replace("\r", "").Split('\n').Where(l => l.StartsWith("scene loaded")).Last());

		// A new boot reads only what the run wrote, which shows the choice, ending and CreditSeen
		// were saved.
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		var save = SaveManager.Instance._Saves.Single();
		var choice = save.CheckOnBosses.Single(b => b.Get<string>("BossName") == "Parthax");
		Assert.True(choice.Get<bool>("Set"));
		Assert.Equal(hit, choice.Get<bool>("Dead"));
		Assert.Equal(ending, save.Ending);
		Assert.True(save.CreditSeen);
	}
}
