using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// A room's interactables: the root that holds them (InteractableMaster with the NPC dialogue canvas) and the talking NPCs
/// under it (their prompt, their condition zone and their dialogue).
/// </summary>
static partial class HostScenes
{
	/// <summary>The root `Interactables`: every interactable is its child, since each finds the master on its root.</summary>
	public static GameObject Interactables()
	{
		var root = Build.Root("Interactables");
		root.Add<InteractableMaster>().Set("npcCanvasPrefab", NpcCanvas());
		return root;
	}

	/// <summary>
	/// The dialogue canvas the first master instantiates and keeps: the flying labels' canvas (its first child canvas),
	/// the dialogue box with its text, portrait and next mark, the story scroll and the interact prompt.
	/// </summary>
	static Canvas NpcCanvas()
	{
		var prefab = Build.Prefab("NpcCanvas");
		var canvas = prefab.Add<Canvas>();
		prefab.Child("FlyingLabels").Add<Canvas>();
		var box = prefab.Child("DialogueBox");
		var scroll = prefab.Child("StoryScroll");
		var indication = prefab.Child("Indication");
		indication.Add<Image>();
		var prompt = indication.Child("Text");
		prompt.Add<Text>();
		prefab.Add<ReferenceToInactiveGameObject>()
			.Set("npcDialogueImage", box.Add<Image>())
			.Set("npcDialogueText", box.Child("DialogueText").Add<Text>())
			.Set("npcDialoguePortrait", box.Child("Portrait").Add<Image>())
			.Set("npcNextImage", box.Child("Next").Add<Image>())
			.Set("storyScrollImage", scroll.Add<Image>())
			.Set("storyDialogueText", scroll.Child("StoryText").Add<Text>())
			.Set("interactIndication", indication.Add<ItemTextControl>().Set("textDesc", prompt.Add<SetUITextThroughLocalization>()));
		return canvas;
	}

	/// <summary>
	/// A talking NPC under the Interactables root: F (or a click) in its Influence zone opens its dialogue box. Its
	/// OnDialogueDone gives the player back (BandadeFixForDialogue), as every NPC's does; callers add the role's listeners.
	/// </summary>
	public static InteractDialogue TalkingNpc(GameObject interactables, string name, Vector3 at, TextMarker prompt, params TextMarker[] lines)
	{
		var npc = interactables.Child(name);
		npc.transform.position = at;
		return Talking(npc, prompt, lines);
	}

	/// <summary>Makes an object (in a room, or a prefab a room spawns) a talking interactable.</summary>
	static InteractDialogue Talking(GameObject npc, TextMarker prompt, params TextMarker[] lines)
	{
		var name = npc.name;
		npc.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name);
		var interactable = npc.Add<Interactable>().Set("collider", npc.Add<BoxCollider2D>());
		npc.Add<InteractIndicator>().Set("indicatorMark", prompt);
		var dialogue = npc.Add<InteractDialogue>().Set("dialogues", new System.Collections.Generic.List<TextMarker>(lines))
			.Set("messageDisplayType", DisplayType.DialogueBox).Set("npcImage", Placeholder.Sprite(name + "Portrait"));
		EngineHost.AddPersistentListener(dialogue.Get<UnityEngine.Events.UnityEvent>("OnDialogueDone"), dialogue, nameof(InteractDialogue.BandadeFixForDialogue));

		var influence = npc.Child("Influence");
		influence.layer = LayerMask.NameToLayer("Ignore Raycast");
		var zone = influence.Add<BoxCollider2D>();
		zone.isTrigger = true;
		zone.size = new Vector2(4, 4);
		influence.Add<InteractCondition>().Set("interactable", interactable);
		return dialogue;
	}

	/// <summary>
	/// An item that F picks up once its one line is read (InteractPickUp on OnDialogueDone); InteractDatabase leaves it out
	/// once its Functions row says it is taken.
	/// </summary>
	static InteractPickUp Pickup(GameObject item, PickUpItem kind, TextMarker prompt, TextMarker line)
	{
		Talking(item, prompt, line);
		item.Add<InteractDatabase>();
		return item.Add<InteractPickUp>().Set("pickUp", kind);
	}

	/// <summary>A door: a trigger the player walks into to go to the target scene.</summary>
	static TriggerChangeScene Door(string name, Vector3 at, string targetScene)
	{
		var door = Build.Root(name);
		door.transform.position = at;
		var zone = door.Add<BoxCollider2D>();
		zone.isTrigger = true;
		zone.size = new Vector2(2, 1);
		return door.Add<TriggerChangeScene>().Set("targetScene", targetScene);
	}
}
