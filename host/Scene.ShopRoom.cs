using UnityEngine;

/// <summary>
/// The ShopRoom, a side room off the Lobby: the shopkeeper, whose dialogue opens the rune shop (Player.OpenShop), the chest
/// game (two chests spawned in a random order under their own interactables root: one pays, both then stay open), and the
/// door back at the bottom.
/// </summary>
static partial class HostScenes
{
	static void ShopRoom()
	{
		var player = Player(new Vector3(0, -4, 0)).GetComponent<Player>();
		var interactables = Interactables();
		var keeper = TalkingNpc(interactables, "ShopKeeper", new Vector3(0, 4, 0), TextMarker.ShopKeeperInteract, TextMarker.ShopKeeperDialogue1Line1);
		EngineHost.AddPersistentListener(keeper.Get<UnityEngine.Events.UnityEvent>("OnDialogueDone"), player, nameof(global::Player.OpenShop));
		player.Set("ShopKeeper", keeper.GetComponent<Interactable>());

		var master = Build.Prefab("ChestInteractMaster");
		master.Add<InteractableMaster>().Set("npcCanvasPrefab", interactables.GetComponent<InteractableMaster>().Get<Canvas>("npcCanvasPrefab"));
		var points = new[] { Build.Root("ChestSpawnPoint1"), Build.Root("ChestSpawnPoint2") };
		points[0].transform.position = new Vector3(-4, 0, 0);
		points[1].transform.position = new Vector3(4, 0, 0);
		Build.Root("ChestGame").Add<ChestGameController>().Set("interactMasterPrefap", master).Set("chestSpawnPoints", points)
			.Set("chestObject", new[] { Chest("GoodChest", PickUpItem.GoodChest, TextMarker.GoodChestDesc), Chest("BadChest", PickUpItem.BadChest, TextMarker.BadChestDesc) });

		Door("LobbyDoor", new Vector3(0, -6.5f, 0), "Lobby");
	}

	/// <summary>A chest prefab: its line, then its pickup (gold or a mimic); its Animator shows it open.</summary>
	static GameObject Chest(string name, PickUpItem kind, TextMarker line)
	{
		var chest = Build.Prefab(name);
		Pickup(chest, kind, TextMarker.ChestHeader, line);
		Placeholder.Animator(chest, "Chest", "Closed", "Open");
		return chest;
	}
}
