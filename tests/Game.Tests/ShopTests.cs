using System;
using System.IO;
using System.Linq;
using Xunit;

/// <summary>The spellbook and the rune shop, played on a save with five spells (four on the bar), two arch spells, three runes and 50 gold.</summary>
public class ShopTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) Assert.True(HostRunner.Execute(command));
	}

	static string Screen => HostRunner.Screen();
	const string Bar = "image PlayerUI(Clone)/UIForeground/";
	const string Book = "PlayerUI(Clone)/SpellbookController/";
	const string Gold = "text PlayerUI(Clone)/Coins/CoinText: ";
	const string Item = "text RuneShopCanvas/ShopItemGrid/ShopButton(Clone)/Text: ";

	/// <summary>Boots on folder (the fixture's save copied in first when asked) and loads slot 0 into the Lobby.</summary>
	static void LoadTheSave(string folder, bool fixture = false)
	{
		Directory.CreateDirectory(folder);
		if (fixture) File.Copy(Path.Combine(AppContext.BaseDirectory, "Fixtures", "SpellbookSave.json"), Path.Combine(folder, "Saves.json"));
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
	}

	static void OpenTheBook() => Run("press Escape", "wait 1", "click SpellbookButton", "wait 1.5");

	/// <summary>From the Lobby's fall-in spot to the ShopRoom's door, up to the shopkeeper and through his line.</summary>
	static void TalkToTheShopkeeper() => Run("hold W", "wait 1", "release W", "hold A", "wait 2.15", "release A", "hold W", "wait 0.5", "release W", "wait 3",
		"hold W", "wait 1", "release W", "wait 0.3", "press F", "wait 0.5", "press F", "wait 0.3", "press F", "wait 1");

	[Fact]
	public void TheSpellbookSwapsASpellEquipsAnArchSpellAndSetsARuneAndTheBarIsSavedOnClose()
	{
		var folder = StartTests.NewFolder();
		LoadTheSave(folder, true);
		OpenTheBook();
		Assert.Contains("text " + Book + "SpellsMenu/SpellName: Drag a spell onto the bar", Screen);
		Run("drag SpellGrid/SpellButton(Clone) SpellSpawnPoint1/SpellBarItem(Clone)/SpellIcon",
			"drag ArchSpellGrid/SpellButton(Clone) ArchSpellLocation/SpellBarItem(Clone)/SpellIcon",
			"click SpellSpawnPoint2/SpellBarItem(Clone)"); // a bar click after a drag swaps nothing
		var screen = Screen;
		Assert.Contains(Bar + "SpellSpawnPoint1/SpellBarItem(Clone)/SpellIcon: IceShardsIcon", screen);
		Assert.Contains(Bar + "SpellSpawnPoint2/SpellBarItem(Clone)/SpellIcon: StoneBarrageIcon", screen);
		Assert.Contains(Bar + "ArchSpellLocation/SpellBarItem(Clone)/SpellIcon: GravityPullIcon", screen);
		Assert.Contains("image " + Book + "SpellsMenu/SpellGrid/SpellButton(Clone): FireballIcon", screen);

		// The runes page offers the runes that fit Ice Shards (frost, projectile), not Burn (fire).
		Run("click RunesMenuButton", "click SpellSpawnPoint1/SpellBarItem(Clone)", "wait 0.1");
		var runes = Screen.Split('\n').Where(l => l.StartsWith("image " + Book + "RunesMenu/RuneGrid/")).Select(l => l[(l.IndexOf(": ") + 2)..].Trim());
		Assert.Equal(new[] { "FrostbiteIcon", "HomingIcon" }, runes);
		Run("drag RuneButton(Clone)#2 RuneSlot(Clone)#3", "wait 0.1");
		Assert.Contains("text " + Book + "RunesMenu/RuneDescription: HomingRuneDesc\\n", Screen);
		Run("press Escape", "wait 0.5", "press Escape", "wait 2");
		Assert.Contains("text PauseCanvas/PauseButtons/ContinueButton/Text: Continue", Screen);

		LoadTheSave(folder);
		var bar = SpellbarManager.Instance.SpellBar;
		Assert.Equal(new[] { "IceShards", "StoneBarrage", "BloodDart", "MagmaShot" }, bar.ActiveSpells.Select(s => s.Spell.name));
		Assert.Equal(new[] { null, null, "Homing", null }, bar.ActiveSpells[0].Runes.Select(r => r?.name));
		Assert.Equal("GravityPull", bar.ActiveArchSpell.name);
	}

	[Fact]
	public void TheArchSlotChosenByFiveLeavesTheRunesPagesNumberKeysAndTheReopenedBooksSpellsWhole()
	{
		// 5 shows the arch slot; the runes page's number keys then pick no rune slot of it, and the book closed on it reopens with one button per spell off the bar.
		LoadTheSave(StartTests.NewFolder(), true);
		var log = SpellTests.Logged(() =>
		{
			OpenTheBook();
			Run("press Alpha5", "click RunesMenuButton", "wait 0.1", "press Alpha2", "press Alpha3", "press Alpha4", "wait 0.1");
		});
		Assert.DoesNotContain("Exception", log);
		Run("press Escape", "wait 0.5", "press Alpha5", "press Escape", "wait 2", "click SpellbookButton", "wait 1.5");
		Assert.Single(Screen.Split('\n'), l => l.StartsWith("image " + Book + "SpellsMenu/SpellGrid/SpellButton(Clone)"));
	}

	[Fact]
	public void AFireRuneBoughtIsPaidOnceGoneFromTheListAndKeptWhileOneBeyondTheGoldIsRefused()
	{
		var folder = StartTests.NewFolder();
		LoadTheSave(folder, true);
		TalkToTheShopkeeper();
		Assert.StartsWith("scenes: MasterScene ShopRoom* RuneShop", Screen);
		Run("click FireCategory", "wait 0.1", "click ShopButton(Clone)#1");
		Assert.Contains("text RuneShopCanvas/Tooltip/CostText: Cost 25", Screen);
		Run("click BuyButton", "click BuyButton", "wait 0.1");
		var screen = Screen;
		Assert.Contains(Gold + "25", screen);
		Assert.DoesNotContain(Item + "Intensify", screen);
		Run("click ShopButton(Clone)", "click BuyButton", "wait 0.1"); // Contagious costs 40
		Assert.Contains(Gold + "25", Screen);
		Assert.Contains(Item + "Contagious", Screen);
		Run("click CloseButton", "click CloseButton", "wait 0.5");
		Assert.Equal("scenes: MasterScene ShopRoom*", Screen.Split('\n')[0].Trim());

		LoadTheSave(folder);
		Assert.Equal(25, PlayerInfo.Instance.CurrentGold);
		Assert.Contains(PlayerInfo.Instance.UnlockedRunes, r => r != null && r.name == "Intensify");
		Assert.Equal("Intensify", SpellbarManager.Instance.SpellBar.ActiveSpells[3].Runes[0].name); // slotted into Magma Shot, the fire spell
	}

	[Fact]
	public void PotionsAreBoughtOneOrTenAtATimeOnlyWithTheGoldForThem()
	{
		LoadTheSave(StartTests.NewFolder(), true);
		TalkToTheShopkeeper();
		Run("click PotionsCategory", "wait 0.1", "click ShopButton(Clone)#1", "click BuyMultiButton", "wait 0.1"); // ten cost 100
		Assert.Equal((50, 1), (PlayerInfo.Instance.CurrentGold, PlayerInfo.Instance.CurrentAmountOfHealthPots));
		Run("click BuyButton", "click ShopButton(Clone)#2", "click BuyButton", "wait 0.1");
		Assert.Equal((30, 2, 2), (PlayerInfo.Instance.CurrentGold, PlayerInfo.Instance.CurrentAmountOfHealthPots, PlayerInfo.Instance.CurrentAmountOfManaPots));
		PlayerInfo.Instance.CurrentGold = 100;
		Run("click BuyMultiButton", "wait 0.1");
		Assert.Equal((0, 12), (PlayerInfo.Instance.CurrentGold, PlayerInfo.Instance.CurrentAmountOfManaPots));
	}
}
