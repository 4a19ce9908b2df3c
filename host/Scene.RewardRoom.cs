using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The room behind the arena door: the teleporter sends the player back to the Lobby at a season's start, else it opens
/// a second challenge board, whose return button teleports to the Lobby.
/// </summary>
static partial class HostScenes
{
	static void RewardRoom()
	{
		Player(new Vector3(0, -4, 0));
		var interactables = Interactables();
		var teleportGuy = TalkingNpc(interactables, "TeleportGuy", new Vector3(-4, 2, 0), TextMarker.TeleportGuyHeader, TextMarker.TeleportGuyRewardRoomDialogue);
		var board = ChallengeBoard("RewardRoomBoard", teleportGuy.GetComponent<Interactable>());

		var teleporter = Build.Root("Teleporter");
		teleporter.transform.position = new Vector3(0, 4, 0);
		teleporter.Add<SpriteRenderer>().sprite = Placeholder.Sprite("Teleporter");
		var zone = teleporter.Add<BoxCollider2D>();
		zone.isTrigger = true;
		zone.size = new Vector2(2, 1);
		var trigger = teleporter.Add<TriggerChangeScene>().Set("targetScene", "Lobby").Set("teleport", true)
			.Set("choiceOfAnotherChallengeScene", board.Get<UISlide>("panel")).Set("buttonList", board.GetComponent<ButtonList>());

		var back = board.Get<UISlide>("panel").gameObject.Child("LobbyButton");
		back.Add<Image>().sprite = Placeholder.Sprite("LobbyButton");
		EngineHost.AddPersistentListener(back.Add<Button>().onClick, trigger, nameof(TriggerChangeScene.LoadLobby));
	}
}
