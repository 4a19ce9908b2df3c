using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class StatScreenTests
{
	static readonly StringWriter output = new StringWriter();

	/// <summary>Runs the commands and gives the last screen they print.</summary>
	static string Screen(params string[] commands)
	{
		output.GetStringBuilder().Clear();
		foreach (var command in commands) HostRunner.Execute(command);
		var text = output.ToString();
		return text[text.LastIndexOf("scenes:")..];
	}

	[Fact]
	public void AfterAKillInTheArenaPauseStatsShowsTheLevelTheSeasonTitleAndTheKillAndClosingKeepsTheGamePaused()
	{
		HostRunner.Boot(StartTests.NewFolder(), output);
		foreach (var command in new[] { "wait 3", "press Space", "wait 3", "click NewGameButton", "wait 1", "click Slot0", "click NormalButton", "wait 2" }
			.Concat(Enumerable.Repeat("press F", 9)).Append("click NoTutButton").Append("wait 6"))
			HostRunner.Execute(command);
		ArenaTests.TalkToTheGuard();
		ArenaTests.PickTheSpringChallenge();
		// The golem walks down; four Fireballs at it kill it; the reward panel's close hands the player back.
		HostRunner.Execute("wait 6");
		var at = UnityEngine.Object.FindObjectOfType<Enemy>().transform.position;
		foreach (var command in new[] { FormattableString.Invariant($"mouse {at.x} {at.y}"), "press Mouse0", "wait 0.7", "press Mouse0", "wait 0.7", "press Mouse0", "wait 0.7", "press Mouse0", "wait 5", "click CloseButton", "wait 1" })
			HostRunner.Execute(command);

		var page = Screen("press Escape", "wait 1.5", "click StatsButton", "wait 1", "screen");
		Assert.StartsWith("scenes: MasterScene Arena* StatScreen", page);
		Assert.Contains("text StatScreenCanvas/LevelText: Level: " + PlayerInfo.Instance.CurrentLvl, page);
		Assert.Contains("text StatScreenCanvas/TitleText: Spring", page);
		Assert.Contains("text StatScreenCanvas/KillsText: Kills 1", page);

		// Close, then Escape on the page opened again: back to the pause menu, still paused.
		foreach (var close in new[] { "click StatsCloseButton", "press Escape" })
		{
			var menu = Screen("click StatsButton", "wait 1", close, "wait 1", "screen");
			Assert.StartsWith("scenes: MasterScene Arena*\n", menu.Replace("\r", ""));
			Assert.Contains("text PauseCanvas/PauseButtons/StatsButton/Text: Stats", menu);
			Assert.True(GameManager.Instance.Paused);
			Assert.Equal(0f, Time.timeScale);
		}
	}
}
