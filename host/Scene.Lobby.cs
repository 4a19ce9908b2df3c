using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>The hub the player falls into after a new game or a load.</summary>
static partial class HostScenes
{
	static void Lobby()
	{
		Player(new Vector3(0, -2, 0));
		var interactables = Interactables();
		LobbyBoard(interactables);
		LobbyNpcs(interactables);
		LobbyDummies();
		LobbyDoors();
	}

	/// <summary>
	/// Two training dummies below the fall-in spot, for spells: each breaks at 0 health, and its Breakable row in tblLobby
	/// keeps it away on later visits (InteractDatabase); with both broken every breakable is.
	/// </summary>
	static void LobbyDummies()
	{
		foreach (var (name, at) in new[] { ("TrainingDummy1", new Vector3(-6, -4, 0)), ("TrainingDummy2", new Vector3(-2, -6, 0)) })
		{
			var go = Build.Root(name);
			go.transform.position = at;
			go.tag = "Enemy";
			var sprite = go.Add<SpriteRenderer>();
			sprite.sprite = Placeholder.Sprite("TrainingDummy");
			var body = go.Add<Rigidbody2D>();
			body.gravityScale = 0;
			body.bodyType = RigidbodyType2D.Kinematic;
			go.Add<BoxCollider2D>();
			Placeholder.Animator(go, "TrainingDummy", "Idle", "DummyHit", "DeathRight");
			go.Add<Character>();
			go.Add<Health>();
			go.Add<Dummy>();
			go.Add<Enemy>().Set("targetMachine", MachineMarker.Dummy).Set("spriteRenderer", sprite);
			go.GetComponent<FadeIn>().Set("targetSprite", sprite);
			go.Add<InteractDatabase>();
		}
	}

	/// <summary>
	/// The Lobby's people and things: Terrarian talks (while Spring's boss lives), a health potion to pick up, Elymas who
	/// walks off after his lines, and Parthax, who at Blood's first challenge opens the light or the blood path.
	/// </summary>
	static void LobbyNpcs(GameObject interactables)
	{
		TalkingNpc(interactables, "Terrarian", new Vector3(-4, -8, 0), TextMarker.ArenaGuardInteract,
			TextMarker.TerrarianNPCDialogue1, TextMarker.TerrarianNPCDialogue2, TextMarker.TerrarianNPCDialogue3).gameObject.Add<InteractDatabase>();

		var potion = interactables.Child("HealthPotion");
		potion.transform.position = new Vector3(6, -2, 0);
		Pickup(potion, PickUpItem.HealthPot, TextMarker.HealthPotHeader, TextMarker.HealthPotPickDesc);

		var elymas = TalkingNpc(interactables, "Elymas", new Vector3(10, 6, 0), TextMarker.ElymasHeader,
			TextMarker.ElymasLobbySentence1, TextMarker.ElymasLobbySentence2, TextMarker.ElymasLobbySentence3);
		var body = elymas.gameObject.Add<Rigidbody2D>();
		body.gravityScale = 0;
		body.constraints = RigidbodyConstraints2D.FreezeAll;
		elymas.gameObject.Add<Character>().Set("moveSpeed", 3f);
		var mover = elymas.gameObject.Add<NPCMover>().Set("_targetPos", new Vector3(16, 6, 0)).Set("_rbody", body);
		mover.enabled = false;
		var fade = elymas.gameObject.Add<FadeOut>().Set("targetSprite", elymas.GetComponent<SpriteRenderer>()).Set("time", 1f).Set("destroy", true);
		fade.enabled = false;
		var story = elymas.gameObject.Add<NPCStoryScript>().Set("myFadeout", fade).Set("_moveToTarget", mover);
		elymas.gameObject.Add<InteractDatabase>();
		EngineHost.AddPersistentListener(elymas.Get<UnityEngine.Events.UnityEvent>("OnDialogueDone"), story, nameof(NPCStoryScript.EnableMovement));
		EngineHost.AddPersistentListener(elymas.Get<UnityEngine.Events.UnityEvent>("OnDialogueDone"), story, nameof(NPCStoryScript.SaveOnDialogueDone));

		var parthax = TalkingNpc(interactables, "Parthax", new Vector3(6, -8, 0), TextMarker.ArenaGuardInteract, TextMarker.ParthaxNPCDialogueBalchony1);
		parthax.gameObject.Add<InteractDatabase>();
		var spells = Resources.LoadAll<Spell>("Items");
		var archSpells = Resources.LoadAll<ArchSpellItem>("Items");
		parthax.gameObject.Add<UnlockLightOrBlood>()
			.Set("lightTexts", new List<TextMarker> { TextMarker.LightUnlockDialogue, TextMarker.LightUnlockDialogue2, TextMarker.LightUnlockDialogue3, TextMarker.LightUnlockDialogue4 })
			.Set("bloodTexts", new List<TextMarker> { TextMarker.BloodUnlockDialogue, TextMarker.BloodUnlockDialogue2, TextMarker.BloodUnlockDialogue3 })
			.Set("lightSpells", spells.Where(s => s.Element == SpellElement.Light).ToArray())
			.Set("bloodSpells", spells.Where(s => s.Element == SpellElement.Blood).ToArray())
			.Set("lightArch", archSpells.FirstOrDefault(a => a.Element == SpellElement.Light))
			.Set("bloodArch", archSpells.FirstOrDefault(a => a.Element == SpellElement.Blood));
	}

	/// <summary>The side rooms' doors on the Lobby's left, each entered walking up (the way back puts the player below it).</summary>
	static void LobbyDoors()
	{
		foreach (var (room, x) in new[] { ("SickFriend", -6), ("Library", -10), ("ShopRoom", -14) })
		{
			var door = Door(room + "Door", new Vector3(x, 6, 0), room);
			door.Set("doorAnimator", Placeholder.Animator(door.gameObject, "LobbyDoor", "Closed", "Open"));
		}
	}
}
