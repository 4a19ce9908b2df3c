using UnityEngine;

/// <summary>The hub the player falls into after a new game or a load.</summary>
static partial class HostScenes
{
	static void Lobby()
	{
		Player(new Vector3(0, -2, 0));
		LobbyBoard(Interactables());
	}
}
