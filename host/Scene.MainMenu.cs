/*
 * Builds the main menu as one canvas with a MenuController at its root, then gives the controller
 * every piece by field name in one Set chain. The four main buttons call MenuController methods
 * named by string. The load menu's GameLoading is shared: the Load button calls it too, and the
 * game-mode panel stores itself and its button list on it. LoadMenu must run before GameModePanel,
 * which needs that GameLoading and the slot buttons. The settings panels must exist before
 * SettingsPanel runs last and looks them up by name.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The menu book: new game, load, settings, quit; the save slots, the game modes, the overwrite question and the intro.</summary>
static partial class HostScenes
{
	static void MainMenu()
	{
		var root = Build.Root("MenuCanvas");
		root.Add<Canvas>();
		var menu = root.Add<MenuController>();
		var book = root.Child("Book");
		book.Add<SpriteRenderer>().sprite = Placeholder.Sprite("MenuBook");
		var list = root.Child("MainMenuList");
		var buttonList = list.Add<ButtonList>().Set("isMainMenu", true).Set("leftStickReading", list.Add<LeftStickUIMovement>());
		var buttons = new List<Button>();
		// Each entry is the object name, its label marker and the MenuController method its click
		// calls, bound by string.
		foreach (var (name, mark, click) in new[]
		{
			("NewGameButton", TextMarker.NewGame, "NewGame"), ("LoadGameButton", TextMarker.LoadGame, "LoadGame"),
			("SettingsButton", TextMarker.Settings, "Settings"), ("QuitButton", TextMarker.Quit, "Quit"),
		})
		{
			var go = list.Child(name);
			var button = go.Add<Button>();
			EngineHost.AddPersistentListener(button.onClick, menu, click);
			// Only the load button gets a LoadGameButton.
			if (mark == TextMarker.LoadGame) go.Add<LoadGameButton>();
			// Priority is the count before this button is added, so the buttons get 0 to 3 in
			// listed order, e.g. Settings gets 2.
			go.Add<AddToButtonContainer>().Set("container", buttonList).Set("button", button).Set("priority", buttons.Count);
			go.LocalizedText("Text", mark);
			// The list order matters: buttons[1] is the load button wired again below.
			buttons.Add(button);
		}
		var decorations = new List<GameObject>();
		// Six decorations plus the flame give objectsToHideFromStart seven objects.
		for (int i = 0; i < 6; i++) decorations.Add(root.Child("MenuDecoration" + i, false));
		var flame = root.Child("BookFlame", false);
		Placeholder.Animator(flame, "BookFlame", "Flame");
		decorations.Add(flame);
		var settingsMenu = root.Child("SettingsMenu", false);
		var loadMenu = LoadMenu(root, menu, out var slots);
		// The load button's click runs MenuController.LoadGame and then GameLoading.Load, in the
		// order they were added.
		EngineHost.AddPersistentListener(buttons[1].onClick, loadMenu.GetComponent<GameLoading>(), "Load");
		var gameMode = GameModePanel(root, loadMenu.GetComponent<GameLoading>(), slots);
		// The Set chain creates the SettingsPanel and ControlsPanel children that SettingsPanel
		// looks up by name below.
		menu.Set("menuButtons", buttons)
			.Set("canvasParent", root.transform)
			.Set("bookMaterials", new List<Material>())
			.Set("objectsToHideFromStart", decorations)
			.Set("bookAnimator", Placeholder.Animator(book, "MenuBook", "IdleBookAnimation"))
			.Set("panelPopUPPrefab", OverwritePopUp())
			.Set("introText", IntroText(root, menu))
			.Set("introImage", root.Child("IntroImage", false))
			.Set("settingsMenu", settingsMenu)
			.Set("settingsPanel", settingsMenu.Child("SettingsPanel"))
			.Set("controlsPanel", settingsMenu.Child("ControlsPanel", false))
			.Set("languageSelect", root.Child("LanguageSelect", false))
			.Set("loadMenu", loadMenu)
			.Set("buttonsForNewGame", slots)
			.Set("gameMode", gameMode)
			.Set("rightBumber", root.Child("RightBumper", false))
			.Set("leftBumber", root.Child("LeftBumper", false))
			.Set("mainMenuList", buttonList);
		// Back on the settings page calls MenuController.Back.
		SettingsPanel(settingsMenu.transform, "SettingsPanel", "ControlsPanel", menu, "Back");
	}

	/// <summary>A labelled button in a button list, calling its methods in order when clicked.</summary>
	static Button MainMenuButton(GameObject parent, string name, TextMarker mark, ButtonContainer container, int priority)
	{
		// No click listener is added here; callers add theirs to the returned button's onClick.
		var go = parent.Child(name);
		go.Add<Image>();
		var button = go.Add<Button>();
		go.Add<AddToButtonContainer>().Set("container", container).Set("button", button).Set("priority", priority);
		go.LocalizedText("Text", mark);
		return button;
	}

	static ButtonList ButtonListOn(GameObject go) => go.Add<ButtonList>().Set("leftStickReading", go.Add<LeftStickUIMovement>());

	/// <summary>The three save slots: each shows its season and time played, and loads or starts a game.</summary>
	static GameObject LoadMenu(GameObject root, MenuController menu, out Button[] slots)
	{
		var go = root.Child("LoadMenu", false);
		var slotList = ButtonListOn(go);
		var loading = go.Add<GameLoading>();
		slots = new Button[3];
		var seasons = new Text[3];
		var times = new Text[3];
		var lastSaves = new Text[3];
		for (int i = 0; i < 3; i++)
		{
			// The marker is computed by enum arithmetic: slot 2 uses the marker two past
			// SaveSlot1.
			slots[i] = MainMenuButton(go, "Slot" + i, TextMarker.SaveSlot1 + i, slotList, i);
			// A slot click calls LoadIndex and then NewGameIndex, both with the slot's index.
			EngineHost.AddPersistentListener(slots[i].onClick, loading, "LoadIndex", i);
			EngineHost.AddPersistentListener(slots[i].onClick, loading, "NewGameIndex", i);
			seasons[i] = slots[i].gameObject.Child("Season").Add<Text>();
			times[i] = slots[i].gameObject.Child("TimePlayed").Add<Text>();
			lastSaves[i] = slots[i].gameObject.Child("LastSave").Add<Text>();
		}
		// The four arrays are filled in slot order, so index i refers to the same slot in each.
		loading.Set("controller", menu).Set("loadingButtons", slots).Set("seasonTexts", seasons).Set("timePlayedTexts", times)
			.Set("lastSaveTime", lastSaves).Set("loadImage", Placeholder.Sprite("SaveSlotTaken"));
		return go;
	}

	/// <summary>Easy, Normal, Hardcore: each sets the XP boost and perma-death on PlayerInfo; Escape closes the panel.</summary>
	static GameObject GameModePanel(GameObject root, GameLoading loading, Button[] slots)
	{
		var go = root.Child("GameModePanel", false);
		var modeList = ButtonListOn(go);
		go.LocalizedText("Title", TextMarker.GameModeDesc);
		go.Add<GameModeText>().Set("_easyTextDesc", go.Child("EasyDesc").Add<Text>())
			.Set("normalText", go.Child("NormalDesc").Add<Text>()).Set("hardcoreText", go.Child("HardcoreDesc").Add<Text>());
		// The pause action on MenuReturn is given the save-slot buttons as its menu.
		go.Add<PauseAction>().Set("actionToPause", ControlActions.MenuReturn).Set("activeForGamemode", true).Set("menu", slots);
		// The post-increment gives the three modes priorities 0, 1 and 2.
		var priority = 0;
		// Only Easy sets the XP boost and only Hardcore sets perma-death; Normal passes false for
		// both.
		foreach (var (name, mark, boost, permaDeath) in new[]
		{
			("EasyButton", TextMarker.EasyMode, true, false), ("NormalButton", TextMarker.GameModeNormalButton, false, false),
			("HardcoreButton", TextMarker.GameModeHardCoreButton, false, true),
		})
		{
			var button = MainMenuButton(go, name, mark, modeList, priority++);
			// Both listeners target the PlayerInfo instance that exists when the menu is built.
			EngineHost.AddPersistentListener(button.onClick, PlayerInfo.Instance, "SetXpBoost", boost);
			EngineHost.AddPersistentListener(button.onClick, PlayerInfo.Instance, "SetPermaDeeath", permaDeath);
		}
		loading.Set("gameModePanel", go).Set("menu", modeList);
		return go;
	}

	/// <summary>The question before a taken slot is overwritten; MenuController wires Yes and No when it makes the popup.</summary>
	static GameObject OverwritePopUp()
	{
		// Built as a prefab and stored as panelPopUPPrefab; its Yes and No buttons get no
		// listeners here.
		var go = Build.Prefab("PopUp");
		var list = ButtonListOn(go);
		go.LocalizedText("Warning", TextMarker.FileDeletionWarning);
		MainMenuButton(go, "YesButton", TextMarker.YesButton, list, 0);
		MainMenuButton(go, "NoButton", TextMarker.NoButton, list, 1);
		return go;
	}

	/// <summary>The story typed out line by line (F completes a line, then goes on), then the tutorial choice.</summary>
	static GameObject IntroText(GameObject root, MenuController menu)
	{
		var go = root.Child("IntroText", false);
		var marks = new[] { TextMarker.IntroLine1, TextMarker.IntroLine2, TextMarker.IntroLine3, TextMarker.IntroLine4, TextMarker.IntroLine5 };
		// A single Dialogue holds all five intro lines.
		var dialogue = new Dialogue().Set("markers", marks);
		var writer = go.Add<TextWriter>().Set("textDialogues", new List<Dialogue> { dialogue }).Set("textUI", go.Child("Text").Add<Text>())
			.Set("storyimages", marks.Select(m => IntroStoryImage(go, m)).ToArray());
		var takeTut = go.Child("TakeTut", false);
		var intro = go.Add<IntroController>().Set("controller", menu).Set("textWriter", writer).Set("takeTut", takeTut);
		// The dialogue's ChallengeEvent calls the intro controller's CheckIfSKipped.
		EngineHost.AddPersistentListener(dialogue.ChallengeEvent, intro, "CheckIfSKipped");
		var choice = ButtonListOn(takeTut);
		takeTut.LocalizedText("Question", TextMarker.TutorialParticipation);
		EngineHost.AddPersistentListener(MainMenuButton(takeTut, "TakeTutButton", TextMarker.YesButton, choice, 0).onClick, intro, "TakeTut");
		EngineHost.AddPersistentListener(MainMenuButton(takeTut, "NoTutButton", TextMarker.NoButton, choice, 1).onClick, intro, "NoTut");
		return go;
	}

	static GameObject IntroStoryImage(GameObject parent, TextMarker line)
	{
		// Concatenation uses the enum's name, e.g. "Story" + IntroLine1 gives "StoryIntroLine1".
		var go = parent.Child("Story" + line, false);
		go.Add<Image>().sprite = Placeholder.Sprite("Story" + line);
		return go;
	}
}
