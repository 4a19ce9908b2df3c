using UnityEngine;

/// <summary>
/// The Library, a side room off the Lobby: two bookshelves whose lore opens on the story scroll (a book slides out of the
/// shelf's side), Neve, and the door back at the bottom.
/// </summary>
static partial class HostScenes
{
	static void Library()
	{
		Player(new Vector3(0, -4, 0));
		var interactables = Interactables();
		var books = Placeholder.Animator(Build.Root("Books"), "Bookshelf", "Idle", "RightBook", "LeftBook");
		Bookshelf(interactables, "LeftShelf", -4, books, TextMarker.Bookshelf1Dialogue1, TextMarker.Bookshelf1Dialogue2, TextMarker.Bookshelf1Dialogue3, TextMarker.Bookshelf1Dialogue4);
		Bookshelf(interactables, "RightShelf", 4, books, TextMarker.Bookshelf2Dialogue1, TextMarker.Bookshelf2Dialogue2, TextMarker.Bookshelf2Dialogue3, TextMarker.Bookshelf2Dialogue4);
		TalkingNpc(interactables, "Neve", new Vector3(0, 1, 0), TextMarker.ArenaGuardInteract,
			TextMarker.NeveNPCDialogueLibrary1, TextMarker.NeveNPCDialogueLibrary2, TextMarker.NeveNPCDialogueLibrary3).gameObject.Add<InteractDatabase>();
		Door("LobbyDoor", new Vector3(0, -6.5f, 0), "Lobby");
	}

	/// <summary>A shelf tagged by its side, read on the scroll.</summary>
	static void Bookshelf(GameObject interactables, string side, float x, Animator books, params TextMarker[] lines)
	{
		var shelf = TalkingNpc(interactables, side, new Vector3(x, 3, 0), TextMarker.BookshelfHeader, lines)
			.Set("messageDisplayType", DisplayType.Scroll).Set("bookshelfAnimator", books);
		shelf.gameObject.tag = side;
	}
}
