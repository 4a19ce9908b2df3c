using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The player as every room's scene file holds it, the persistent machine that runs its states, and the HUD prefab that
/// Player.Start instantiates once (one method per HUD part).
/// </summary>
static partial class HostScenes
{
	/// <summary>The Player (tag Player, layer 10) at a spot of the scene being built, with its HUD prefab.</summary>
	internal static GameObject Player(Vector3 at)
	{
		var go = Build.Root("Player");
		go.tag = "Player";
		go.layer = 10;
		go.transform.position = at;
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite("PlayerIdle");
		go.Add<Rigidbody2D>().gravityScale = 0;
		go.Add<CapsuleCollider2D>();
		Placeholder.Animator(go, "Player", "IdleFront", "IdleBack", "IdleRight", "WalkFront", "WalkBack", "WalkRight");
		go.Add<Character>().Set("player", true);
		go.Add<CameraFocus>();
		// Exactly two children: the teleport-in effect is parented to the player only while it has two.
		var shadow = go.Child("Shadow", false);
		CoinPickup(shadow);
		var dash = go.Child("DashReference", false);
		go.Add<Player>()
			.Set("targetMachine", MachineMarker.Player)
			.Set("playerUIPrefab", hudPrefab == null ? hudPrefab = Hud() : hudPrefab)
			.Set("playerTelporterIn", PlayerTeleporter("PlayerTeleporterIn"))
			.Set("playerteleporterOut", PlayerTeleporter("PlayerTeleporterOut"))
			.Set("playerDashReference", dash)
			.Set("shadow", shadow.transform)
			.Set("manaRegTime", 0.5f)
			.Set("manaRegTick", 1)
			.Set("childrenTargetPoints", new List<Transform>())
			.Set("normalMaterial", new Material { name = "PlayerNormal" })
			.Set("teleportMaterial", new Material { name = "PlayerTeleport" })
			.Set("damageMaterial", new Material { name = "PlayerDamage" });
		return go;
	}
	static PlayerUI hudPrefab;

	/// <summary>The ring at the player's feet that pulls coins in and picks them up (Coin looks for its tag).</summary>
	static void CoinPickup(GameObject shadow)
	{
		var go = shadow.Child("CoinPickup");
		go.tag = "CoinPickup";
		var zone = go.Add<CircleCollider2D>();
		zone.isTrigger = true;
		zone.radius = 4;
	}

	/// <summary>The teleport effect at the player's feet: a blank animation that removes itself.</summary>
	static GameObject PlayerTeleporter(string name)
	{
		var go = Build.Prefab(name);
		Placeholder.Animator(go, name, "Teleport");
		go.Add<FadeOut>().Set("time", 1f).Set("destroy", true);
		return go;
	}

	/// <summary>The machine that runs every player's states, kept in the persistent scene.</summary>
	static void PlayerMachine() => Build.Root("PlayerMachine").Add<PlayerMachine>()
		.Set("controller", HostAssets.PlayerController()).Set("myMark", MachineMarker.Player);

	/// <summary>The HUD prefab: bars, gold, dash cooldown, menu button, spell bar, potions, save indicator, spellbook controller.</summary>
	static PlayerUI Hud()
	{
		var root = Build.Prefab("PlayerUI");
		root.Add<Canvas>();
		var ui = root.Add<PlayerUI>();
		HudBars(root, ui);
		HudGold(root, ui);
		HudDashAndMenu(root, ui);
		HudSpellbar(root, ui);
		HudPotions(root, ui);
		HudSpellbook(root, ui);
		ui.Set("saveIindicator", root.Child("SaveIndicator", false));
		ui.Set("rewardPanel", RewardPanel(root));
		HudMoraleScale(root, ui);
		return ui;
	}

	/// <summary>The light-or-blood scale a defeated boss shows until the choice: it fades in, and out with the choice's animation.</summary>
	static void HudMoraleScale(GameObject root, PlayerUI ui)
	{
		var scale = root.Child("MoraleScale");
		var image = scale.Add<Image>();
		image.sprite = Placeholder.Sprite("MoraleScale");
		Placeholder.Animator(scale, "MoraleScale", "Idle", "Light", "Blood");
		var fadeIn = scale.Add<FadeIn>().Set("targetImage", image);
		fadeIn.enabled = false;
		var fadeOut = scale.Add<FadeOut>().Set("targetImage", image);
		fadeOut.enabled = false;
		ui.MoraleScale = fadeIn;
		ui.MoraleScaleOut = fadeOut;
	}

	static RectTransform HudBar(GameObject parent, string name, float width, float height)
	{
		var rect = parent.Child(name).Add<RectTransform>();
		rect.sizeDelta = new Vector2(width, height);
		return rect;
	}

	/// <summary>Health, mana and arch-spell charge: the bars' full widths are read on Start.</summary>
	static void HudBars(GameObject root, PlayerUI ui) => ui
		.Set("hpBar", HudBar(root, "HealthBar", 100, 10))
		.Set("manaBar", HudBar(root, "ManaBar", 100, 10))
		.Set("archSpellCharge", HudBar(root, "ArchSpellCharge", 5, 0));

	static void HudGold(GameObject root, PlayerUI ui)
	{
		var coins = root.Child("Coins");
		ui.Set("coinGroup", coins.Add<CanvasGroup>()).Set("coinTextField", coins.Child("CoinText").Add<Text>());
	}

	/// <summary>The dash cooldown dial and the book button that pauses.</summary>
	static void HudDashAndMenu(GameObject root, PlayerUI ui)
	{
		var menu = root.Child("MenuButton");
		EngineHost.AddPersistentListener(menu.Add<Button>().onClick, ui, "togglePause");
		ui.Set("dashCooldown", Placeholder.Animator(root.Child("DashCooldown"), "DashCooldown", "DashReady", "DashCoolDownIndication"))
			.Set("menuButton", menu);
	}

	/// <summary>Four spell slots and the arch-spell slot; SetUpSpellbar fills them with clones of the item prefab.</summary>
	static void HudSpellbar(GameObject root, PlayerUI ui)
	{
		var bar = root.Child("UIForeground"); // the name ButtonListHorizontal compares
		var list = bar.Add<ButtonListHorizontal>().Set("leftStickReading", bar.Add<LeftStickUIMovement>());
		ui.Set("spellbarGroup", bar.Add<CanvasGroup>())
			.Set("buttonsForControllerSpellbook", list)
			.Set("spellSpawnPoint1", bar.Child("SpellSpawnPoint1"))
			.Set("spellSpawnPoint2", bar.Child("SpellSpawnPoint2"))
			.Set("spellSpawnPoint3", bar.Child("SpellSpawnPoint3"))
			.Set("spellSpawnPoint4", bar.Child("SpellSpawnPoint4"))
			.Set("archspellLocation", bar.Child("ArchSpellLocation"))
			.Set("spellBarItemPrefab", HudSpellBarItem());
		HudSpellOverlays(ui);
	}

	/// <summary>
	/// What a cast shows on its slot: the channelling indicator, then the cooldown overlay (found again by its clone's
	/// name); animated images whose animation PlayerUI stretches over the time and that it destroys when the time is up.
	/// </summary>
	static void HudSpellOverlays(PlayerUI ui)
	{
		Animator Overlay(string name, string state)
		{
			var go = Build.Prefab(name);
			go.Add<Image>().sprite = Placeholder.Sprite(name);
			return Placeholder.Animator(go, name, state);
		}
		ui.Set("castingIndicatorPrefab", Overlay("CastingIndicator", "Channel")).Set("spellOverlayPrefab", Overlay("SpellOverlay", "Cooldown"));
	}

	/// <summary>A spell-bar slot: the button, the spell icon, the selection highlight and the element icon.</summary>
	static SpellBarItem HudSpellBarItem()
	{
		var go = Build.Prefab("SpellBarItem");
		go.Add<Image>();
		var button = go.Add<Button>();
		EngineHost.AddPersistentListener(button.onClick, go.Add<SpellBarItem>(), nameof(SpellBarItem.SelectSpell));
		go.Add<AddToButtonContainer>().Set("button", button).Set("YIndicator", go.Child("YIndicator", false).Add<Image>().gameObject);
		var icon = go.Child("SpellIcon").Add<Image>();
		var fade = go.Add<FadeIn>().Set("targetImage", icon);
		fade.enabled = false;
		var elementImages = new List<Sprite>();
		foreach (var element in new[] { "Arcane", "Blood", "Nature", "Earth", "Fire", "Frost", "Light" })
			elementImages.Add(Placeholder.Sprite("Element" + element));
		return go.GetComponent<SpellBarItem>()
			.Set("spellImageRef", icon)
			.Set("selectedHighlightImage", go.Child("SelectedHighlight").Add<Image>())
			.Set("elementImage", go.Child("ElementIcon").Add<Image>())
			.Set("elementImages", elementImages)
			.Set("buttonForSpellSelect", button)
			.Set("FadeIn", fade);
	}

	/// <summary>The health and mana potion counters under their two spawn points.</summary>
	static void HudPotions(GameObject root, PlayerUI ui)
	{
		ui.Set("potionSpawn", new List<GameObject> { root.Child("HealthPotionSpawn"), root.Child("ManaPotionSpawn") })
			.Set("healthPotionUIPrefab", HudPotion("HealthPotionUI", true))
			.Set("manaPotionUIPrefab", HudPotion("ManaPotionUI", false));
	}

	static PotionUI HudPotion(string name, bool health)
	{
		var go = Build.Prefab(name);
		go.Add<Image>().sprite = Placeholder.Sprite(name);
		return go.Add<PotionUI>().Set("amount", go.Child("Amount").Add<Text>()).Set("healthPotion", health);
	}

	/// <summary>
	/// The spellbook's controller: it registers with GameManager and hides on Awake; the spell bar's list stops
	/// navigating while it is hidden. Its two pages and prefabs are built in Scene.Spellbook.cs.
	/// </summary>
	static void HudSpellbook(GameObject root, PlayerUI ui)
	{
		var go = root.Child("SpellbookController");
		var bar = root.transform.Find("UIForeground").GetComponent<ButtonListHorizontal>();
		var controller = go.Add<SpellbookController>();
		var agent = go.Add<UIAgent>().Set("destroy", false);
		EngineHost.AddPersistentListener(agent.OnStopEvent, controller, nameof(SpellbookController.CloseSpellbook));
		var array = go.Add<Button2DArray>().Set("leftStickReading", go.Add<LeftStickUIMovement>())
			.Set("spellbarUIRef", bar)
			.Set("rightBumberUI", go.Child("RightBumper")).Set("leftBumberUI", go.Child("LeftBumper", false));
		controller.Set("spellbook", go.Child("Spellbook", false)).Set("agent", agent).Set("ui", ui)
			.Set("runes", new List<Rune>()).Set("spellbarSpellBookUI", bar);
		SpellbookTabs(go, controller);
		SpellsPage(go, controller);
		RunesPage(go, controller, array);
		var enhance = go.Child("EnhanceDesc", false);
		controller.Set("EnhanceDesc", enhance.Add<FadeOut>().Set("targetNormalText", enhance.Add<Text>()));
		ui.Set("Controller", controller).Set("spellbookSpellButtonsController", array);
		// The tutorial clicks the pause menu's spellbook button and the runes tab.
		var pause = GameManager.Instance.Get<MasterController>("pauseCanvas");
		ui.Set("SpellButton", pause.transform.Find("PauseButtons/SpellbookButton").GetComponent<Button>())
			.Set("RunesButton", controller.Get<Button>("runesMenuButton"));
	}
}
