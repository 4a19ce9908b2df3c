using System.Collections.Generic;

/// <summary>
/// The save-tracked Functions asset: a row per (room table, object name) that a pickup, chest or story NPC marks once it
/// is used, or a training dummy once it is broken (a Breakable row), and that InteractDatabase reads to leave it out on
/// the next visit. Objects a room spawns carry "(Clone)".
/// </summary>
static partial class HostAssets
{
	static Functions Functions()
	{
		var rows = new List<ItemEntry>
		{
			Row("tblLobby", "HealthPotion"), Row("tblLobby", "Elymas"),
			Row("tblShopRoom", "GoodChest(Clone)"), Row("tblShopRoom", "BadChest(Clone)"),
			Row("tblLobby", "TrainingDummy1", ItemBehaviour.Breakable), Row("tblLobby", "TrainingDummy2", ItemBehaviour.Breakable),
		};
		foreach (var season in new[] { "Spring", "Summer", "Fall", "Winter", "Blood" })
			for (int i = 1; i <= 3; i++) rows.Add(Row("tblSickFriend", season + "StoryObject" + i + "(Clone)"));
		return So<Functions>("Functions").Set("itemEntries", rows.ToArray());
	}

	static ItemEntry Row(string table, string item, ItemBehaviour behaviour = ItemBehaviour.PickUp) =>
		new ItemEntry().Set("Scene", table).Set("Item", item).Set("Behaviour", behaviour);
}
