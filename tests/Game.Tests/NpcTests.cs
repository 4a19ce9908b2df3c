using System.Linq;
using UnityEngine;
using Xunit;

public class NpcTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	static string Screen => HostRunner.Screen();
	static Vector2 PlayerAt => GameManager.Player.transform.position;
	const string Potions = "text PlayerUI(Clone)/HealthPotionSpawn/HealthPotionUI(Clone)/Amount: ";
	const string Prompt = "text NpcCanvas(Clone)/Indication/Text: ";

	/// <summary>From the fall-in spot, right to the health potion, then F through its one line.</summary>
	static void PickUpThePotion() => Run("hold D", "wait 0.8", "release D", "wait 0.3", "press F", "wait 0.5", "press F", "wait 0.3", "press F", "wait 0.3");

	[Fact]
	public void TalkingPickingUpAndTheDoorsOfTheLobby()
	{
		LobbyTests.LoadIntoTheLobby();
		Run("press F", "wait 1");
		Assert.DoesNotContain("DialogueText", Screen);

		Run("hold D", "wait 0.8", "release D", "wait 0.3");
		Assert.Contains(Prompt + "Health Potion", Screen);
		Run("press F", "wait 0.5");
		Assert.Contains("text NpcCanvas(Clone)/DialogueBox/DialogueText: HealthPot", Screen);
		Run("press F", "wait 0.3", "press F", "wait 0.3");
		Assert.Contains(Potions + "2", Screen);
		Assert.DoesNotContain("object HealthPotion", Screen);

		// The player walks again, up and left to the Library's door; its door leads back, and the potion stays gone.
		Run("hold W", "wait 1", "release W", "hold A", "wait 2.45", "release A", "hold W", "wait 0.5", "release W", "wait 3");
		Assert.StartsWith("scenes: MasterScene Library*", Screen);
		Assert.Contains("object Neve", Screen);
		Run("hold S", "wait 1", "release S", "wait 3");
		Assert.StartsWith("scenes: MasterScene Lobby*", Screen);
		Assert.DoesNotContain("object HealthPotion", Screen);

		// The arena guard's dialogue opens the board, with Spring's first challenge.
		Run("hold D", "wait 2.45", "release D", "wait 0.3");
		Assert.Contains(Prompt + "Talk", Screen);
		Run("press F", "wait 0.5", "press F", "wait 0.3", "press F", "wait 1.5", "click SpringButton", "wait 2");
		Assert.Contains("text ChallengeBoard/Panel/ButtonContainer/ChallengeButton(Clone)/Name: Spring1", Screen);
	}

	[Fact]
	public void APickedUpPotionIsSavedWithItsPickupSoAReloadNeitherLosesNorReturnsIt()
	{
		var folder = StartTests.NewFolder();
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
		PickUpThePotion();

		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
		Assert.Contains(Potions + "2", Screen);
		Assert.DoesNotContain("object HealthPotion", Screen);
	}
}
