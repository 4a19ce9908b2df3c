/*
 * Writes two saves into a folder, slot 0 through StartSave and an older-format file, then boots
 * through the main menu's load menu. It checks the listed slots and that Slot0 loads into the
 * Lobby with its gold and season.
 */
using System.IO;
using Xunit;

public class LoadTests
{
	[Fact]
	public void TheLoadMenuListsEachSavedSlotWithItsSeasonAndTimeAndASlotLoadsItsSaveIntoTheLobby()
	{
		var folder = StartTests.NewFolder();
		StartTests.Play(folder, "wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		PlayerInfo.Instance.CurrentGold = 42;
		SeasonManager.Instance.CurrentSeason = Season.Fall;
		SaveManager.Instance.ActiveSave.TimePlayed = 5000;
		SaveManager.Instance.StartSave();
		SpellbarManager.Instance.Set("spellBarIDS", new SpellComp[0]); // as the older save held it
		// The file SaveSlot3.txt is the one listed as Slot2 below. Its 3725 s shows as 01-02-05,
		// that is 1 h, 2 min and 5 s.
		SaveTests.WriteOlderSave(Path.Combine(folder, "StreamingAssets", "SaveSlot3.txt")); // Spring, 3725 s

		var output = StartTests.Play(folder, "wait 3", "press Space", "wait 3", "click LoadGameButton", "wait 1", "screen", "click Slot0", "wait 6", "screen");

		// Only the load menu's screen dump, which lies between the first "scenes:" and the Lobby's
		// load.
		var menu = output[output.IndexOf("scenes:")..output.IndexOf("scene loaded: Lobby")];
		Assert.Contains("text MenuCanvas/LoadMenu/Slot0/Season: Fall", menu);
		Assert.Contains("text MenuCanvas/LoadMenu/Slot0/TimePlayed: 01-23-2", menu);
		// No save exists at that index, so it gets no row.
		Assert.DoesNotContain("Slot1", menu);
		Assert.Contains("text MenuCanvas/LoadMenu/Slot2/Season: Spring", menu);
		Assert.Contains("text MenuCanvas/LoadMenu/Slot2/TimePlayed: 01-02-05", menu);
		// The last dump is the one taken in the Lobby after Slot0 loaded.
		Assert.Contains("text PlayerUI(Clone)/Coins/CoinText: 42", output[output.LastIndexOf("scenes:")..]);
		Assert.Equal(Season.Fall, SeasonManager.Instance.CurrentSeason);
	}
}
