/*
 * Loads a new save into the Lobby and drives the player with keys and the pad's stick, measuring
 * the position after each input against ranges. LoadIntoTheLobby is internal so that other test
 * classes can reuse it.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LobbyTests
{
	static Vector3 PlayerAt => GameManager.Player.transform.position;

	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	/// <summary>Slot 0's new save, loaded as the load menu does, and the fall into the Lobby.</summary>
	internal static void LoadIntoTheLobby(System.IO.TextWriter output = null)
	{
		// With no writer given, output goes to TextWriter.Null and is discarded.
		HostRunner.Boot(StartTests.NewFolder(), output ?? System.IO.TextWriter.Null);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
	}

	[Fact]
	public void InTheLobbyThePlayerWalksDashesWaitsOutTheCooldownAndTheCameraFollows()
	{
		LoadIntoTheLobby();
		var ui = GameManager.Player.PlayerUI;
		Assert.Equal("0", ui.CoinTextField.text);
		Assert.Equal(150, GameManager.Player.CurrentHealth);
		Assert.Equal("FireballIcon", Object.FindObjectsOfType<SpellBarItem>().Single().transform.Find("SpellIcon").GetComponent<UnityEngine.UI.Image>().sprite.name);
		var start = PlayerAt;

		Run("hold W", "wait 1", "release W", "wait 0.5");
		// One second held plus a 0.5 s settle moves 5 to 7 units up, with x left exactly as it
		// was.
		Assert.InRange(PlayerAt.y - start.y, 5, 7);
		Assert.Equal(start.x, PlayerAt.x);
		// Only x and y are compared, so the camera may sit at any depth.
		Assert.Equal((Vector2)PlayerAt, (Vector2)Camera.main.transform.position);

		var walked = PlayerAt;
		Run("hold D", "wait 0.1", "press LeftShift", "wait 0.3", "release D", "wait 0.5");
		// The first shift is a dash of 9 to 12 units; the same input again within the cooldown
		// walks only 1 to 3.
		Assert.InRange(PlayerAt.x - walked.x, 9, 12);
		var dashed = PlayerAt;
		Run("hold D", "wait 0.1", "press LeftShift", "wait 0.3", "release D", "wait 0.5"); // still cooling down: a walk
		Assert.InRange(PlayerAt.x - dashed.x, 1, 3);

		// The pad's left stick walks too.
		var walkedOn = PlayerAt;
		Run("hold pad LeftStickDown", "wait 1", "release pad LeftStickDown", "wait 0.5");
		// Holding the stick down lowers y, so the difference is start minus end.
		Assert.InRange(walkedOn.y - PlayerAt.y, 5, 7);
	}
}
