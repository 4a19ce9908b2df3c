using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class PauseTests
{
	static Vector3 PlayerAt => GameManager.Player.transform.position;

	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	[Fact]
	public void EscapeOrStartPausesTheLobbyContinueAndEscapeResumeSettingsOpenAndQuitGoesToTheMenu()
	{
		var output = new StringWriter();
		LobbyTests.LoadIntoTheLobby(output);
		var start = PlayerAt;

		Run("press Escape", "wait 1.5", "screen", "hold D", "wait 1", "release D");
		var screen = output.ToString()[output.ToString().LastIndexOf("scenes:")..];
		Assert.Contains("text PauseCanvas/PauseButtons/ContinueButton/Text: Continue", screen);
		Assert.Contains("text PauseCanvas/PauseButtons/QuitButton/Text: Quit", screen);
		Assert.Equal(0f, Time.timeScale);
		Assert.Equal(start, PlayerAt);
		Run("click ContinueButton", "wait 0.5");
		Assert.False(GameManager.Instance.Paused);
		Assert.Equal(1f, Time.timeScale);

		// The settings page from the pause menu; Escape still closes it after the layout dropdown, then resumes.
		Run("press Escape", "wait 1.5", "click SettingsButton", "wait 1.5", "pick KeyboardDropdown AZERTY", "press Escape", "wait 1.5");
		Assert.True(GameManager.Instance.Paused);
		Run("press Escape", "wait 0.5", "hold Z", "wait 1", "release Z");
		Assert.False(GameManager.Instance.Paused);
		Assert.InRange(PlayerAt.y - start.y, 5, 7);

		Run("pad Command", "wait 1.5");
		Assert.True(GameManager.Instance.Paused);
		Run("click QuitButton", "wait 3");
		Assert.Contains("scene loaded: MainMenu", output.ToString());
		Assert.False(GameManager.Instance.Paused);
	}

	[Fact]
	public void PausedWhileADoorsFadeRunsTheNextRoomStartsUnpausedAndRunning()
	{
		LobbyTests.LoadIntoTheLobby();
		// Into the ShopRoom's door; during its fade the game pauses, as a controller unplugged in the Arena does
		// (PlayerActions.DetachedDevice asks no CanPause). The ShopRoom's Player, starting while paused, ends that pause.
		Run("hold W", "wait 1", "release W", "hold A", "wait 2.33", "release A", "hold W", "wait 0.5", "release W");
		GameManager.Instance.TogglePause();
		Assert.Equal(0f, Time.timeScale);
		Run("wait 3");
		Assert.Equal("ShopRoom", SceneManager.GetActiveScene().name);
		Assert.False(GameManager.Instance.Paused);
		Assert.Equal(1f, Time.timeScale);
	}
}
