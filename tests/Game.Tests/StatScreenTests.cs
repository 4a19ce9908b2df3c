using System.IO;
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
	public void PauseStatsShowsTheLevelTheSeasonTitleAndTheKillsAndClosingKeepsTheGamePaused()
	{
		LobbyTests.LoadIntoTheLobby(output);
		SteamAchievements.Instance.UpdateStat("EnemyDefeat", 1); // a kill, counted as EnemyDeath counts it

		var page = Screen("press Escape", "wait 1.5", "click StatsButton", "wait 1", "screen");
		Assert.StartsWith("scenes: MasterScene Lobby* StatScreen", page);
		Assert.Contains("text StatScreenCanvas/LevelText: Level: 1", page);
		Assert.Contains("text StatScreenCanvas/TitleText: Spring", page);
		Assert.Contains("text StatScreenCanvas/KillsText: Kills 1", page);

		// Close, then Escape on the page opened again: back to the pause menu, still paused.
		foreach (var close in new[] { "click StatsCloseButton", "press Escape" })
		{
			var menu = Screen("click StatsButton", "wait 1", close, "wait 1", "screen");
			Assert.StartsWith("scenes: MasterScene Lobby*\n", menu.Replace("\r", ""));
			Assert.Contains("text PauseCanvas/PauseButtons/StatsButton/Text: Stats", menu);
			Assert.True(GameManager.Instance.Paused);
			Assert.Equal(0f, Time.timeScale);
		}
	}
}
