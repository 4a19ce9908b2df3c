using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The arena: the player walks in, the announcer talks, the active challenge's waves spawn, and once the last is dead the
/// HUD's reward panel shows; closing it opens the door below, which leads to the RewardRoom.
/// </summary>
static partial class HostScenes
{
	static void Arena()
	{
		Player(new Vector3(0, -9.5f, 0));
		Build.Root("AstarPath").Add<AstarPath>();

		var interactables = Interactables();
		var announcer = interactables.Child("Announcer");
		announcer.transform.position = new Vector3(0, 14, 0);
		announcer.Add<Interactable>().Set("collider", announcer.Add<BoxCollider2D>());
		var dialogue = announcer.Add<InteractDialogue>().Set("messageDisplayType", DisplayType.DialogueBox).Set("npcImage", Placeholder.Sprite("AnnouncerPortrait"));
		EngineHost.AddPersistentListener(dialogue.Get<UnityEngine.Events.UnityEvent>("OnDialogueDone"), dialogue, nameof(InteractDialogue.BandadeFixForDialogue));

		var waveText = Build.Prefab("WaveText").Add<Text>();
		var focus = Build.Prefab("WaveFocus").Add<CameraFocus>();
		Build.Root("WaveController").Add<WaveController>().Set("announcerScene", dialogue).Set("textObject", waveText).Set("focusPrefab", focus);

		// A props group per (season, challenge) that ArenaMaster may switch on: every registered challenge but the bosses,
		// whose arena is bare, except Blood's.
		var props = Build.Root("ArenaProps");
		var groups = new List<ArenaSeasonPropsParent>();
		foreach (var challenge in Resources.LoadAll<Challenge>("Challenges"))
		{
			if (challenge.Get<bool>("IsBossChallenge") && challenge.Season != Season.Blood) continue;
			var group = props.Child("Props" + challenge.Season + challenge.ChallengeId, false).Add<ArenaSeasonPropsParent>();
			group.Season = challenge.Season;
			group.ChallengeID = challenge.ChallengeId;
			groups.Add(group);
		}
		var arena = Build.Root("ArenaMaster");
		arena.Add<ArenaMaster>().Set("propsHandler", arena.Add<ArenaPropsHandler>().Set("props", groups));

		// The door below the player's entry point: idle until the reward panel closes and RewardManager wakes.
		var door = Build.Root("ArenaDoor");
		door.tag = "ArenaDoor";
		door.transform.position = new Vector3(0, -12.5f, 0);
		door.Add<SpriteRenderer>().sprite = Placeholder.Sprite("ArenaDoor");
		Placeholder.Animator(door, "ArenaDoor", "Closed", "Open");
		var zone = door.Add<BoxCollider2D>();
		zone.isTrigger = true;
		zone.size = new Vector2(4, 1);
		var toRewardRoom = door.Add<TriggerChangeScene>().Set("targetScene", "RewardRoom").Set("active", false).Set("teleport", false);
		door.Add<RewardManager>().Set("rewardRoomDoor", toRewardRoom).enabled = false;
	}

	/// <summary>
	/// The HUD's reward panel (PlayerUI.RewardPanel), hidden until the challenge ends: its texts fade in one after the other,
	/// then the close button collects the reward, closes the panel (save, door) and hides it.
	/// </summary>
	public static GameObject RewardPanel(GameObject hud)
	{
		var holder = hud.Child("RewardUI");
		var panel = holder.Child("RewardPanel", false);
		panel.Add<Image>().sprite = Placeholder.Sprite("RewardPanel");
		Text Line(string name, bool active)
		{
			var go = panel.Child(name, active);
			var text = go.Add<Text>();
			go.Add<FadeIn>().Set("targetNormalText", text);
			return text;
		}
		var complete = Line("ChallengeComplete", true);
		complete.gameObject.Add<SetUITextThroughLocalization>().Set("mark", TextMarker.RewardObtained);
		var close = panel.Child("CloseButton", false);
		var controller = holder.Add<RewardController>().Set("rewardPanel", panel).Set("closeButton", close)
			.Set("challengeComplete", complete).Set("challengeNameText", Line("ChallengeName", false))
			.Set("expGained", Line("ExpGained", false)).Set("spellName", Line("SpellName", false))
			.Set("spellImage", panel.Child("SpellImage", false).Add<Image>());
		var button = close.Add<Button>();
		EngineHost.AddPersistentListener(button.onClick, controller, nameof(RewardController.GetRewardUI));
		EngineHost.AddPersistentListener(button.onClick, controller, nameof(RewardController.ClosePanel));
		EngineHost.AddPersistentListener(button.onClick, panel, nameof(GameObject.SetActive), false);
		close.Add<Image>().sprite = Placeholder.Sprite("CloseButton");
		return panel;
	}
}
