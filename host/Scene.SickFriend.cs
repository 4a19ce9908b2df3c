using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// SickFriend, a side room off the Lobby: the friend in bed (FriendEnding picks the ending's animation), the season's
/// three story objects and Elymas, spawned by StoryController under their own interactables root, and the door back.
/// </summary>
static partial class HostScenes
{
	static void SickFriend()
	{
		Player(new Vector3(0, -4, 0));
		var friend = Build.Root("Friend");
		friend.transform.position = new Vector3(5, 5, 0);
		friend.Add<SpriteRenderer>().sprite = Placeholder.Sprite("Friend");
		Placeholder.Animator(friend, "Friend", "Sick", "Dead", "Healthy");
		friend.Add<FriendEnding>();

		var master = Build.Prefab("StoryInteractMaster");
		master.Add<InteractableMaster>().Set("npcCanvasPrefab", NpcCanvas());
		var objects = new List<GameObject>();
		foreach (var season in new[] { "Spring", "Summer", "Fall", "Winter", "Blood" })
			for (int i = 1; i <= 3; i++)
			{
				var header = System.Enum.Parse<TextMarker>(season + (i == 1 ? "StoryObejct" : "StoryObject") + i + "Header");
				var item = Build.Prefab(season + "StoryObject" + i);
				Pickup(item, PickUpItem.StoryObject, header, System.Enum.Parse<TextMarker>(season + "StoryObject" + i));
				objects.Add(item);
			}
		var elymas = Build.Prefab("Elymas");
		Talking(elymas, TextMarker.ElymasHeader, TextMarker.ElymasFriendRoomSentence1, TextMarker.ElymasFriendRoomSentence2, TextMarker.ElymasFriendRoomSentence3);
		elymas.Add<InteractDatabase>();
		objects.Add(elymas);

		var points = new List<GameObject>();
		foreach (var at in new[] { new Vector3(-5, 0, 0), new Vector3(0, 0, 0), new Vector3(5, 0, 0), new Vector3(0, 5, 0) })
		{
			var point = Build.Root("StorySpawnPoint" + (points.Count + 1));
			point.transform.position = at;
			points.Add(point);
		}
		Build.Root("StoryController").Add<StoryController>().Set("storyObjects", objects.ToArray())
			.Set("storySpawnPoints", points.ToArray()).Set("interactMasterPrefab", master);

		Door("LobbyDoor", new Vector3(0, -6.5f, 0), "Lobby");
	}
}
