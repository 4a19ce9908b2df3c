/*
 * Drives the game through HostRunner's text commands to check that a new game started from the
 * slot screen plays the intro and drops the player into the Lobby with fresh progress. Each test
 * first dirties PlayerInfo, another slot or the chosen slot itself, so that leftover state would
 * show up in the asserts. The two shared sequences are run in order: reach the slot list, pick a
 * slot and a difficulty, press through the intro, then read the printed screen or the singletons.
 */
using System.IO;
using System.Linq;
using Xunit;

public class NewGameTests
{
	/// <summary>
	/// Space leaves the title and New Game opens the slot list; the waits let each menu load before
	/// the next key or click lands.
	/// </summary>
	static readonly string[] ToTheSlots = { "wait 3", "press Space", "wait 3", "click NewGameButton", "wait 1" };
	/// <summary>
	/// Nine F presses step through the intro lines, the no-tutorial button skips the tutorial, and
	/// six seconds cover the fall into the Lobby before "screen" prints its state.
	/// </summary>
	static readonly string[] IntroToTheLobby = Enumerable.Repeat("press F", 9).Concat(new[] { "click NoTutButton", "wait 6", "screen" }).ToArray();

	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	[Fact]
	public void ANewGameTypesTheIntroAndFallsIntoTheLobbyAfreshEvenAfterAnotherSlotWasPlayed()
	{
		var output = new StringWriter();
		// Everything the host prints, each "screen" dump included, goes to this writer, so later
		// asserts search its text.
		HostRunner.Boot(StartTests.NewFolder(), output);
		Run("wait 1");
		// Slot 1 becomes the active save, and the gold, XP and potions below are set while it is
		// active.
		SaveManager.Instance.CreateSave(1, out _); // another slot, played on in this run
		PlayerInfo.Instance.CurrentGold = 120;
		PlayerInfo.Instance.GainXP(300);
		PlayerInfo.Instance.CurrentAmountOfHealthPots = 4;

		Run(ToTheSlots);
		Run("click Slot0", "click NormalButton", "wait 2", "screen");
		Assert.Contains("text MenuCanvas/IntroText/Text: IntroLine1", output.ToString());
		Run(IntroToTheLobby);

		var text = output.ToString();
		Assert.Contains("scene loaded: Lobby", text);
		// Only the text after the last "scenes:" header is the newest dump, and splitting it into
		// lines makes each Contains match a whole line.
		var screen = text[text.LastIndexOf("scenes:")..].Split('\n');
		// Health 150, 0 coins, one potion and level 1 are the new game's values, not the 120 gold,
		// 300 XP and 4 potions set while slot 1 was active.
		Assert.Contains("object Player at 0 -2 health 150", screen);
		Assert.Contains("text PlayerUI(Clone)/Coins/CoinText: 0", screen);
		Assert.Contains("text PlayerUI(Clone)/HealthPotionSpawn/HealthPotionUI(Clone)/Amount: 1", screen);
		Assert.Equal(1, PlayerInfo.Instance.CurrentLvl);
		Assert.Equal(0, SaveManager.Instance.ActiveSave.SaveID);
	}

	[Fact]
	public void ATakenSlotAsksFirstNoLeavesItsSaveYesStartsAfreshWithoutItsTimePlayed()
	{
		var folder = StartTests.NewFolder();
		StartTests.Play(folder, "wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		PlayerInfo.Instance.CurrentGold = 99;
		// The 5000 seconds written here must not carry over into the game that later overwrites
		// this slot.
		SaveManager.Instance.ActiveSave.TimePlayed = 5000;
		SaveManager.Instance.StartSave();
		var saved = File.ReadAllText(Path.Combine(folder, "Saves.json"));

		var output = new StringWriter();
		HostRunner.Boot(folder, output);
		Run(ToTheSlots);
		// Clicking a taken slot shows the overwrite popup, which "screen" captures before No
		// closes it.
		Run("click Slot0", "click EasyButton", "wait 1", "screen", "click NoButton", "wait 1");
		Assert.Contains("text MenuCanvas/PopUp(Clone)/Warning: This slot holds a save. Overwrite it?", output.ToString());
		// After No, Saves.json is unchanged to the byte and the one save in memory keeps its 99
		// gold.
		Assert.Equal(saved, File.ReadAllText(Path.Combine(folder, "Saves.json")));
		Assert.Equal(99, SaveManager.Instance._Saves.Single().CurrentGold);

		Run("click Slot0", "click EasyButton", "wait 1", "click YesButton", "wait 2");
		Run(IntroToTheLobby);
		// StartSave writes the overwritten slot, so _Saves reflects the new game.
		SaveManager.Instance.StartSave();
		var save = SaveManager.Instance._Saves.Single();
		Assert.Equal(0, save.CurrentGold);
		// XpBoostMode is set because Easy was the difficulty clicked this time.
		Assert.True(save.XpBoostMode);
		Assert.InRange(save.TimePlayed, 5, 8); // the Lobby's seconds only
	}

	[Fact]
	public void ANewGameAfterAnotherSlotWasPlayedSavesNoneOfThatSlotsArchSpells()
	{
		HostRunner.Boot(StartTests.NewFolder(), new StringWriter());
		Run("wait 1");
		SaveManager.Instance.CreateSave(1, out _); // another slot, played on in this run
		// The arch spell is unlocked while slot 1 is active, and slot 0's new save must hold none
		// of it.
		PlayerInfo.Instance.UnlockArchSpell(GameManager.StaticData.ArchSpells.First());

		Run(ToTheSlots);
		Run("click Slot0", "click NormalButton", "wait 2");
		Run(IntroToTheLobby);
		SaveManager.Instance.StartSave();
		Assert.Empty(SaveManager.Instance._Saves.Single(s => s.SaveID == 0).UnlockedArchSpells);
	}
}
