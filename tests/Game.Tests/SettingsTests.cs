/*
 * Sets the music volume and the keyboard layout in the main menu's settings, restarts on the same
 * folder, and checks that both were kept. The volume is read from the settings slider and
 * GameManager.MusicVol. The layout is checked through the movement axis's Y value, which
 * PlayerActions keeps in non-public members reached by reflection.
 */
using System.Reflection;
using Xunit;

public class SettingsTests
{
	static readonly string[] OpenSettings = { "wait 3", "press Space", "wait 3", "click SettingsButton", "wait 1.5" };

	/// <summary>The vertical movement the keyboard gives now (the movement keys' bindings).</summary>
	static float MoveY()
	{
		// PlayerActions exposes its instance only through a non-public static property.
		var actions = typeof(PlayerActions).GetProperty("Instance", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null);
		// Move is a non-public two-axis action whose Y is up or down from the movement keys as
		// they are bound now.
		return ((InControl.PlayerTwoAxisAction)typeof(PlayerActions).GetField("Move", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(actions)).Y;
	}

	[Fact]
	public void TheMusicVolumeAndKeyboardLayoutChosenInTheMenuAreKeptOverARestart()
	{
		var folder = StartTests.NewFolder();
		// After Escape leaves the settings page, the last dump shows the main menu list again.
		var output = StartTests.Play(folder, [.. OpenSettings, "slide MusicSlider 0.2", "pick KeyboardDropdown AZERTY", "wait 0.2", "press Escape", "wait 1", "screen"]);
		Assert.Contains("text MenuCanvas/MainMenuList/NewGameButton/Text: New Game", output[output.LastIndexOf("scenes:")..]); // Escape went back

		// A second Play boots again on the same folder, so only what the first run stored can show
		// up here.
		output = StartTests.Play(folder, [.. OpenSettings, "screen", "hold Z", "wait 0.1"]);
		Assert.Contains("slider MenuCanvas/SettingsMenu/SettingsPanel/MusicSlider: 0.2", output);
		Assert.Contains("text MenuCanvas/SettingsMenu/SettingsPanel/KeyboardDropdown/Label: AZERTY", output);
		Assert.Equal(0.2f, GameManager.MusicVol);
		// With AZERTY bound, Z moves up and gives Y 1, and W afterwards gives 0.
		Assert.Equal(1f, MoveY());
		HostRunner.Execute("release Z");
		HostRunner.Execute("hold W");
		HostRunner.Execute("wait 0.1");
		Assert.Equal(0f, MoveY());
	}
}
