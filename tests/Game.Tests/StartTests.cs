/*
 * Tests booting into the menu by feeding HostRunner text commands and reading the console text it
 * writes. Play boots the host into a save folder, runs commands in order and returns everything
 * printed. MenuLines keeps only the last screen dump for assertions. The second test boots twice
 * on the same folder: the first run only makes a save, so the second starts with one.
 */
using System;
using System.IO;
using Xunit;

public class StartTests
{
	/// <summary>
	/// A fresh random folder per call, so no test boots with saves left by another.
	/// </summary>
	internal static string NewFolder() => Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));

	/// <summary>Boots with its saves in folder and runs the commands as the console host would.</summary>
	internal static string Play(string folder, params string[] commands)
	{
		var output = new StringWriter();
		HostRunner.Boot(folder, output);
		foreach (var command in commands)
			if (!HostRunner.Execute(command)) break;
		return output.ToString();
	}

	/// <summary>
	/// Cuts from the last "scenes:" header, so only the final screen dump is checked; its first
	/// line lists loaded scenes with the active one starred.
	/// </summary>
	static string[] MenuLines(string output) => output[output.LastIndexOf("scenes:")..].Split('\n');

	[Fact]
	public void AnyKeyOnTheIntroImageOpensTheMenuBook()
	{
		var output = Play(NewFolder(), "wait 3", "press Space", "wait 3", "screen");

		Assert.True(output.IndexOf("scene loaded: IntroImage") < output.IndexOf("scene loaded: MainMenu"));
		var screen = MenuLines(output);
		Assert.Equal("scenes: MasterScene MainMenu*", screen[0].Trim());
		Assert.Contains("text MenuCanvas/MainMenuList/NewGameButton/Text: New Game", screen);
		Assert.Contains("text MenuCanvas/MainMenuList/SettingsButton/Text: Settings", screen);
		Assert.Contains("text MenuCanvas/MainMenuList/QuitButton/Text: Quit", screen);
		// No save yet: the load button removes itself.
		Assert.DoesNotContain("text MenuCanvas/MainMenuList/LoadGameButton/Text: Load Game", screen);
	}

	[Fact]
	public void WithASaveTheMenuBookAlsoOffersLoad()
	{
		var folder = NewFolder();
		// This first boot only makes the save in folder; its output is discarded.
		Play(folder, "wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.StartSave();

		var screen = MenuLines(Play(folder, "wait 3", "press Space", "wait 3", "screen"));

		Assert.Contains("text MenuCanvas/MainMenuList/LoadGameButton/Text: Load Game", screen);
		Assert.Contains("text MenuCanvas/MainMenuList/NewGameButton/Text: New Game", screen);
	}
}
