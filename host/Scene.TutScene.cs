using UnityEngine;

/// <summary>
/// The tutorial room: the tutor Nereus, whose TutorialTalk hands out its dialogue batch by batch, each waiting for the
/// player's action; the spellbook demo steps it enables during the pause; the door it takes to the Lobby; the Player,
/// who may not cast until the tutor allows it.
/// </summary>
static partial class HostScenes
{
	static void TutScene()
	{
		var npcs = Interactables();
		npcs.name = "NPCs";
		var dialogue = TalkingNpc(npcs, "Nereus", new Vector3(0, 1, 0), TextMarker.Click);
		var nereus = dialogue.gameObject;
		nereus.GetComponent<Interactable>().Set("interactConditionMet", true);

		var steps = Build.Root("TutSteps");
		var inSpellbar = steps.Add<SelectSomethingInSpellbar>();
		var runes = steps.Add<SelectRunesTut>().Set("tutSelect", inSpellbar);
		var spells = steps.Add<SelectSpellsTut>().Set("selectRunes", runes);
		inSpellbar.enabled = runes.enabled = spells.enabled = false;

		var door = Build.Root("LobbyDoor");
		door.transform.position = new Vector3(0, 6, 0);
		door.Add<SpriteRenderer>().sprite = Placeholder.Sprite("LobbyDoor");
		var sceneChange = door.Add<TriggerChangeScene>().Set("targetScene", "Lobby");

		var talk = nereus.Add<TutorialTalk>().Set("interactable", nereus.GetComponent<Interactable>()).Set("interactDialogue", dialogue)
			.Set("spellsButtonSelect", spells).Set("sceneChange", sceneChange);
		dialogue.Set("tutorialTalk", talk);

		Player(new Vector3(0, -1, 0)).GetComponent<Player>().Set("canCast", false);
	}
}
