using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The challenge board: a panel that slides in with a button per unlocked season, then a button per challenge of the
/// picked season. The Lobby's opens when the arena guard's dialogue ends; the RewardRoom has a second one.
/// </summary>
static partial class HostScenes
{
	static readonly (string name, TextMarker mark, string click)[] BoardSeasons =
	{
		("SpringButton", TextMarker.Spring, nameof(ChallengeSelect.SeasonSpring)), ("SummerButton", TextMarker.Summer, nameof(ChallengeSelect.SeasonSummer)),
		("FallButton", TextMarker.Fall, nameof(ChallengeSelect.SeasonFall)), ("WinterButton", TextMarker.Winter, nameof(ChallengeSelect.SeasonWinter)),
		("BloodButton", TextMarker.Blood, nameof(ChallengeSelect.SeasonBlood)),
	};

	/// <summary>
	/// A board as a root canvas (ChallengeSelect and the ButtonList its buttons find on their root). The canvas sits at
	/// screen pixels, so the panel is above the game camera's view while it is in, as ChallengeSelect checks; out, it is
	/// far below. `guard` is the NPC the board hands control back to.
	/// </summary>
	public static ChallengeSelect ChallengeBoard(string name, Interactable guard)
	{
		var root = Build.Root(name);
		root.transform.position = new Vector3(960, 540, 0);
		root.Add<Canvas>();
		var select = root.Add<ChallengeSelect>();
		var list = root.Add<ButtonList>().Set("leftStickReading", root.Add<LeftStickUIMovement>());

		var panel = root.Child("Panel");
		panel.Add<RectTransform>();
		var agent = panel.Add<UIAgent>().Set("destroy", false);
		EngineHost.AddPersistentListener(agent.OnStopEvent, select, nameof(ChallengeSelect.SlideChallengeOut));
		EngineHost.AddPersistentListener(agent.OnStopEvent, select, nameof(ChallengeSelect.BandadeFix));
		var slide = panel.Add<UISlide>().Set("offsetWhenOut", new Vector2(0, -1600));

		var seasons = new List<Button>();
		foreach (var (buttonName, mark, click) in BoardSeasons)
		{
			var go = panel.Child(buttonName);
			var button = go.Add<Button>();
			button.interactable = false;
			EngineHost.AddPersistentListener(button.onClick, select, click);
			var text = go.Add<Text>();
			text.color = new Color(1, 1, 1, 0);
			go.Add<SetUITextThroughLocalization>().Set("mark", mark);
			go.Add<FadeIn>().Set("targetNormalText", text).enabled = false;
			seasons.Add(button);
		}

		var container = panel.Child("ButtonContainer");
		var scroll = Placeholder.Sprite("IdleScroll");
		container.Add<Image>().sprite = scroll;
		Placeholder.Animator(container, "ChallengeScroll", "NewScrollAnimtion");
		var info = panel.Child("ChallengeInfo").Add<Text>();
		info.enabled = false;

		var prefab = Build.Prefab("ChallengeButton");
		prefab.Add<Button>();
		prefab.Add<AddToButtonContainer>();
		var challengeButton = prefab.Add<ChallengeButton>().Set("nameField", prefab.Child("Name").Add<Text>());

		select.Set("agentHierarchy", agent).Set("panel", slide).Set("buttonContainer", (RectTransform)container.transform)
			.Set("buttonPrefab", challengeButton).Set("idleScroll", scroll).Set("seasonButtons", seasons)
			.Set("infoPanel", panel.Child("InfoPanel")).Set("challengeInfoText", info).Set("arenaGuard", guard).Set("challenges", list);
		return select;
	}

	/// <summary>
	/// The Lobby's side of the arena: the arena guard, whose dialogue opens the board, the board, and the arena door that
	/// a picked challenge opens (with its camera target and the lights toward the arena).
	/// </summary>
	public static ChallengeSelect LobbyBoard(GameObject interactables)
	{
		var guard = TalkingNpc(interactables, "ArenaGuard", new Vector3(4, 6, 0), TextMarker.ArenaGuardInteract, TextMarker.ArenaGuardDialogue1Line1);
		var board = ChallengeBoard("ChallengeBoard", guard.GetComponent<Interactable>());
		EngineHost.AddPersistentListener(guard.Get<UnityEngine.Events.UnityEvent>("OnDialogueDone"), board, nameof(ChallengeSelect.SlideIn));

		var door = Build.Root("LobbyArenaDoor");
		door.tag = "LobbyDoor";
		door.transform.position = new Vector3(0, 12, 0);
		Placeholder.Animator(door, "LobbyArenaDoor", "Closed", "Open");
		var target = Build.Root("ArenaDoorTarget");
		target.tag = "LobbyDoorTarget";
		target.transform.position = new Vector3(0, 10, 0);
		var light = Build.Root("LightToArena");
		light.tag = "LightToArena";
		light.Add<Light>().enabled = false;
		return board;
	}
}
