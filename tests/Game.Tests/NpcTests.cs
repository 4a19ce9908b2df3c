/*
 * Plays the Lobby and its side rooms through HostRunner commands. Movement is keys held for timed
 * waits, F is the interact key, and the results are read from a fresh screen dump. The walk
 * timings depend on the player's speed and the room layouts, so a change to either moves where a
 * walk ends. The tests check dialogue pacing, pickups, doors and chests, and the records in
 * Functions and the save files that keep a picked-up or broken thing gone across scenes and
 * reboots.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class NpcTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	/// <summary>
	/// Every read takes a new dump, so the text shows the state at that moment.
	/// </summary>
	static string Screen => HostRunner.Screen();
	/// <summary>
	/// Converting to Vector2 drops z, so position checks compare only x and y.
	/// </summary>
	static Vector2 PlayerAt => GameManager.Player.transform.position;
	/// <summary>
	/// Both prefixes are completed with the expected value, such as the potion count or the
	/// prompt's label.
	/// </summary>
	const string Potions = "text PlayerUI(Clone)/HealthPotionSpawn/HealthPotionUI(Clone)/Amount: ";
	const string Prompt = "text NpcCanvas(Clone)/Indication/Text: ";

	/// <summary>From the fall-in spot, right to the health potion, then F through its one line.</summary>
	static void PickUpThePotion() => Run("hold D", "wait 0.8", "release D", "wait 0.3", "press F", "wait 0.5", "press F", "wait 0.3", "press F", "wait 0.3");

	[Fact]
	public void TalkingPickingUpAndTheDoorsOfTheLobby()
	{
		LobbyTests.LoadIntoTheLobby();
		// Pressing F with nothing in reach must open no dialogue.
		Run("press F", "wait 1");
		Assert.DoesNotContain("DialogueText", Screen);

		// Two Fireballs break each training dummy; with the last broken every breakable is, which the next room's lookup sees.
		Assert.False(SteamAchievements.Instance.GetSteamAchievementStatus("ACH_Legend"));
		// The cursor aims at the first dummy at -6 -4, and the 1.5 s waits let each Fireball land
		// before the next press.
		Run("mouse -6 -4", "press Mouse0", "wait 1.5", "press Mouse0", "wait 1.5");
		Assert.DoesNotContain("object TrainingDummy1", Screen);
		// The second dummy is untouched at full health while the first is already gone.
		Assert.Contains("object TrainingDummy2 at -2 -6 health 20/20", Screen);
		Run("mouse -2 -6", "press Mouse0", "wait 1.5", "press Mouse0", "wait 1.5");
		Assert.DoesNotContain("object TrainingDummy", Screen);

		// Walking right for 0.8 s brings the player within the potion's reach, as the prompt
		// shows.
		Run("hold D", "wait 0.8", "release D", "wait 0.3");
		Assert.Contains(Prompt + "Health Potion", Screen);
		Run("press F", "wait 0.5");
		Assert.Contains("text NpcCanvas(Clone)/DialogueBox/DialogueText: HealthPot", Screen);
		// Two more presses finish the line and end the dialogue, whose pickup raises the count
		// from 1 to 2 and removes the potion.
		Run("press F", "wait 0.3", "press F", "wait 0.3");
		Assert.Contains(Potions + "2", Screen);
		Assert.DoesNotContain("object HealthPotion", Screen);

		// The player walks again, up and left to the Library's door; its door leads back, and the potion and dummies stay gone.
		Run("hold W", "wait 1", "release W", "hold A", "wait 2.45", "release A", "hold W", "wait 0.5", "release W", "wait 3");
		// MasterScene stays loaded, and the Library is the room entered.
		Assert.StartsWith("scenes: MasterScene Library*", Screen);
		Assert.Contains("object Neve", Screen);
		Assert.True(SteamAchievements.Instance.GetSteamAchievementStatus("ACH_Legend"));
		// Walking down for 1 s goes through the Library's exit back to the Lobby.
		Run("hold S", "wait 1", "release S", "wait 3");
		Assert.StartsWith("scenes: MasterScene Lobby*", Screen);
		Assert.DoesNotContain("object HealthPotion", Screen);
		Assert.DoesNotContain("object TrainingDummy", Screen);

		// The arena guard's dialogue opens the board, with Spring's first challenge.
		Run("hold D", "wait 2.45", "release D", "wait 0.3");
		Assert.Contains(Prompt + "Talk", Screen);
		// The three F presses open, finish and end his line, and the board then shows the seasons,
		// of which Spring lists its challenges.
		Run("press F", "wait 0.5", "press F", "wait 0.3", "press F", "wait 1.5", "click SpringButton", "wait 2");
		Assert.Contains("text ChallengeBoard/Panel/ButtonContainer/ChallengeButton(Clone)/Name: Spring1", Screen);
	}

	[Fact]
	public void APickedUpPotionIsSavedWithItsPickupSoAReloadNeitherLosesNorReturnsIt()
	{
		var folder = StartTests.NewFolder();
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		// A fresh slot 0 is made and loaded, and LoadGame starts the Lobby; six seconds cover the
		// fall-in.
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
		PickUpThePotion();

		// Rebooting on the same folder clears everything in memory, so the count of 2 and the
		// missing potion can only come from what was written to the folder.
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
		Assert.Contains(Potions + "2", Screen);
		Assert.DoesNotContain("object HealthPotion", Screen);
	}

	[Fact]
	public void EachSideRoomDoorLeadsInAndBackToJustBelowTheLobbyDoorTakenAndTheWayBackStaysShut()
	{
		LobbyTests.LoadIntoTheLobby();
		// The same walk as the ShopRoom door, up and then left for 2.33 s.
		Run("hold W", "wait 1", "release W", "hold A", "wait 2.33", "release A", "hold W", "wait 0.5", "release W", "wait 3");
		Assert.StartsWith("scenes: MasterScene ShopRoom*", Screen);
		Assert.Equal(new Vector2(0, -4), PlayerAt);
		Run("hold S", "wait 1", "release S", "wait 5");
		Assert.StartsWith("scenes: MasterScene Lobby*", Screen);
		Assert.InRange(PlayerAt.x, -14.5f, -13.5f); // the ShopRoom door spans x -15..-13 and starts at y 5.5
		// Landing just under y 5, below the door's start at 5.5, leaves the player outside the
		// door it came out of.
		Assert.InRange(PlayerAt.y, 4.5f, 4.99f);

		// From there, a short step down, 1.33 s right and then up reaches the SickFriend room's
		// door.
		Run("hold S", "wait 0.3", "release S", "hold D", "wait 1.33", "release D", "hold W", "wait 0.6", "release W", "wait 3");
		Assert.StartsWith("scenes: MasterScene SickFriend*", Screen);
		Assert.Contains("object SpringStoryObject1(Clone)", Screen);
		Run("hold S", "wait 1", "release S", "wait 5");
		Assert.StartsWith("scenes: MasterScene Lobby*", Screen);
		// The return from SickFriend lands below its own door, near x -6.
		Assert.InRange(PlayerAt.x, -6.5f, -5.5f);
		Assert.InRange(PlayerAt.y, 4.5f, 4.99f);
	}

	[Fact]
	public void EachFCompletesOrTurnsALineAndTheLastEndsTheDialogueWhoseEventsThenRun()
	{
		LobbyTests.LoadIntoTheLobby();
		Run("hold W", "wait 1", "release W", "hold D", "wait 1.5", "release D", "wait 0.3");
		Assert.Contains(Prompt + "Elymas", Screen);
		const string line = "text NpcCanvas(Clone)/DialogueBox/DialogueText: ";
		// The first F opens the box with the speaker's name while the first sentence is still
		// being typed.
		Run("press F", "wait 0.3");
		Assert.Contains(line + "Elymas", Screen);
		Assert.DoesNotContain(line + "ElymasLobbySentence1", Screen); // still typing
		// The second F completes the sentence; the trailing newline in the match shows the whole
		// line is on screen.
		Run("press F", "wait 0.3");
		Assert.Contains(line + "ElymasLobbySentence1\n", Screen);
		// Each later sentence takes two presses, one to turn to it and one to complete it.
		Run("press F", "wait 0.3", "press F", "wait 0.3");
		Assert.Contains(line + "ElymasLobbySentence2\n", Screen);
		Run("press F", "wait 0.3", "press F", "wait 0.3");
		Assert.Contains(line + "ElymasLobbySentence3\n", Screen);
		// The position is kept before the last F so the later walk can prove the player moves
		// again.
		var at = PlayerAt;
		Run("press F", "wait 0.3");
		Assert.DoesNotContain("DialogueText", Screen);

		// The player walks again, and Elymas walks off and fades; his row keeps him away on later visits.
		Run("hold A", "wait 0.5", "release A", "wait 3");
		// More than 2 units to the left in 0.5 s shows movement came back once the dialogue ended.
		Assert.True(PlayerAt.x < at.x - 2);
		Assert.DoesNotContain("object Elymas", Screen);
		// The row recorded for Elymas in tblLobby is what keeps him away on later visits.
		Assert.True(Functions.Instance.HasBeenPickedUp("tblLobby", "Elymas"));
	}

	[Fact]
	public void OnlyTheFirstChestOpenedCountsAndBothThenStayOpen()
	{
		LobbyTests.LoadIntoTheLobby();
		Run("hold W", "wait 1", "release W", "hold A", "wait 2.33", "release A", "hold W", "wait 0.5", "release W", "wait 3");
		// Inside the ShopRoom, up and a little left puts the player at the chests.
		Run("hold W", "wait 0.5", "release W", "hold A", "wait 0.35", "release A", "wait 0.3");
		Assert.Contains(Prompt + "Chest", Screen);
		// The two chests can differ in kind, so the name of the leftmost one, where the player
		// stands, decides the expected gold.
		var left = Object.FindObjectsOfType<InteractPickUp>().OrderBy(c => c.transform.position.x).First().name;
		Run("press F", "wait 0.3", "press F", "wait 0.3", "press F", "wait 1.5");
		// Only a GoodChest pays 200 gold; any other chest opened first leaves the gold at 0.
		var gold = left == "GoodChest(Clone)" ? 200 : 0;
		Assert.Equal(gold, PlayerInfo.Instance.CurrentGold);

		// The second chest, 1.1 s to the right, opens on one F with no dialogue and adds no gold.
		Run("hold D", "wait 1.1", "release D", "wait 0.3", "press F", "wait 1.5");
		Assert.DoesNotContain("DialogueText", Screen);
		Assert.Equal(gold, PlayerInfo.Instance.CurrentGold);
		// Every chest's animator ends with Open set, the second one included.
		Assert.All(Object.FindObjectsOfType<InteractPickUp>(), c => Assert.True(c.GetComponent<Animator>().GetBool("Open")));
	}
}
