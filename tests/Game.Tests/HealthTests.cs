using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The player's health: potions, hits, coins and death on a normal and a hardcore save.</summary>
public class HealthTests
{
	static StringWriter output;

	static string Run(params string[] commands)
	{
		var start = output.GetStringBuilder().Length;
		foreach (var command in commands) HostRunner.Execute(command);
		return output.ToString()[start..];
	}

	static string Screen => Run("screen");

	/// <summary>Slot 0 saved with this many gold, loaded as the load menu does, and the fall into the Lobby.</summary>
	static string LoadIntoTheLobby(string folder, int gold)
	{
		output = new StringWriter();
		HostRunner.Boot(folder, output);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		PlayerInfo.Instance.CurrentGold = gold;
		SaveManager.Instance.StartSave();
		GameManager.Instance.LoadGame();
		Run("wait 6");
		return folder;
	}

	static int Health => GameManager.Player.CurrentHealth;

	static string PlayerLine(string screen) => screen.Split('\n').Single(l => l.StartsWith("object Player at "));

	[Fact]
	public void APickedUpPotionHealsAfterAHitCoinsAddGoldAndDeathWakesInTheLobbyWithHalfTheGold()
	{
		LoadIntoTheLobby(StartTests.NewFolder(), 100);
		Run("hold D", "wait 0.8", "release D", "wait 0.3", "press F", "wait 0.5", "press F", "wait 0.3", "press F", "wait 0.3"); // the Lobby's potion
		var full = Run("press Q", "wait 0.5", "screen");
		Assert.Contains("HealthPotionUI(Clone)/Amount: 2", full);
		Assert.EndsWith("health 150", PlayerLine(full));

		GameManager.Player.TakeDamage(100); // an enemy's hit
		Assert.EndsWith("health 50", PlayerLine(Screen));
		var drunk = Run("press Q", "screen");
		Assert.Contains("HealthPotionUI(Clone)/Amount: 1", drunk);
		Assert.EndsWith("health 79", PlayerLine(drunk)); // 30 x Spring - 1 at once
		Assert.Contains("object HealthPotAnimator(Clone)", drunk);
		var healed = Run("wait 4", "screen");
		Assert.EndsWith("health 109", PlayerLine(healed)); // then 20% of 150 over its ticks
		Assert.DoesNotContain("HealthPotAnimator", healed);

		// Coins dropped as a dying enemy drops them roll into the pickup ring and add their worth.
		for (int i = 0; i < 4; i++) GameManager.ObjectBuilder.BuildCoin(GameManager.Player.transform.position + Vector3.right * 3);
		Run("wait 3");
		var gold = PlayerInfo.Instance.CurrentGold;
		Assert.InRange(gold, 120, 160);
		Assert.Contains("CoinText: " + gold, Screen);

		GameManager.Player.TakeDamage(500);
		var died = Run("wait 2", "screen", "wait 4", "screen");
		Assert.Contains("health 0\n", died);
		Assert.Contains("scene loaded: Lobby", died);
		Assert.Contains("CoinText: " + gold / 2, died);
		Assert.Contains("object Player at 0 -2 health 150", died);
	}

	static int HealthPots => PlayerInfo.Instance.CurrentAmountOfHealthPots;

	[Fact]
	public void APotionIsRefusedAtFullHealthWhileOneWorksAndWithNoneLeft()
	{
		LoadIntoTheLobby(StartTests.NewFolder(), 0); // a new save holds one potion of each
		Assert.DoesNotContain("PotAnimator", Run("press Q", "press E", "wait 0.5", "screen"));
		Assert.Equal(1, HealthPots);
		Assert.Equal(1, PlayerInfo.Instance.CurrentAmountOfManaPots);
		Assert.Equal(150, Health);

		GameManager.Player.TakeDamage(100);
		Run("press Q", "wait 1");
		PlayerInfo.Instance.CurrentAmountOfHealthPots++;
		Run("press Q", "wait 3"); // the first still works
		Assert.Equal(1, HealthPots);
		Assert.Equal(109, Health);

		Run("press Q", "wait 4");
		Assert.Equal(0, HealthPots);
		GameManager.Player.TakeDamage(100);
		Run("wait 1.5", "press Q", "wait 1");
		Assert.Equal(50, Health);
	}

	[Fact]
	public void DyingOnAHardcoreSaveDeletesItAndShowsTheDeathSceneUntilAKeyLeadsToTheMainMenu()
	{
		// a Hardcore new game quit from the pause menu at once, then, after a restart, loaded from the load menu
		var folder = StartTests.NewFolder();
		StartTests.Play(folder, new[] { "wait 3", "press Space", "wait 3", "click NewGameButton", "wait 1", "click Slot0", "click HardcoreButton", "wait 2" }
			.Concat(Enumerable.Repeat("press F", 9)).Concat(new[] { "click NoTutButton", "wait 6", "press Escape", "wait 1", "click QuitButton", "wait 4" }).ToArray());
		output = new StringWriter();
		HostRunner.Boot(folder, output);
		Assert.Contains("scene loaded: Lobby", Run("wait 3", "press Space", "wait 3", "click LoadGameButton", "wait 1", "click Slot0", "wait 6"));
		GameManager.Player.TakeDamage(500);
		var dead = Run("wait 10", "screen");
		Assert.Contains("scene loaded: DeathScene", dead);
		Assert.DoesNotContain("scene loaded: Lobby", dead);
		Assert.EndsWith("scenes: MasterScene DeathScene*\ntext DeathCanvas/PressAnyButton: Press any button\n", dead);

		var menu = Run("press Space", "wait 3", "screen");
		Assert.Contains("scene loaded: MainMenu", menu);
		Assert.Contains("NewGameButton/Text: New Game", menu);
		Assert.DoesNotContain("Load Game", menu);
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Assert.Empty(SaveManager.Instance._Saves);
	}
}
