using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>The scene builders: what the engine project's scene files hold, registered in build-index order.</summary>
static partial class HostScenes
{
	/// <summary>The persistent scene (build index 0): GameManager and the managers the code expects to find there.</summary>
	public const string Boot = "MasterScene";

	public static void Register()
	{
		EngineHost.RegisterScene(Boot, MasterScene);
		EngineHost.RegisterScene("IntroImage", IntroImage);
		EngineHost.RegisterScene("MainMenu", MainMenu);
		EngineHost.RegisterScene("Lobby", Lobby);
		EngineHost.RegisterScene("TutScene", TutScene);
		EngineHost.RegisterScene("Loading", Loading);
		EngineHost.RegisterScene("Arena", Arena);
		EngineHost.RegisterScene("RewardRoom", RewardRoom);
		EngineHost.RegisterScene("Library", Library);
		EngineHost.RegisterScene("ShopRoom", ShopRoom);
		EngineHost.RegisterScene("RuneShop", RuneShop);
		EngineHost.RegisterScene("SickFriend", SickFriend);
		EngineHost.RegisterScene("StatScreen", StatScreen);
		EngineHost.RegisterScene("DeathScene", DeathScene);
		EngineHost.RegisterScene("EndingScene", EndingScene);
		EngineHost.RegisterScene("CreditScene", CreditScene);
	}

	static void MasterScene()
	{
		HostAssets.MakeEnemies();
		Build.Root("GameManager").Add<GameManager>()
			.Set("inDevelopment", false)
			.Set("mainMixer", Placeholder.Mixer("MainMixer"))
			.Set("infoManagers", HostAssets.InfoManagers())
			.Set("textHandlerSO", HostAssets.Kit())
			.Set("controlManagerSO", HostAssets.So<ControlManager>("ControlManager"))
			.Set("cursor", new global::Cursor().Set("variations", new List<CursorVariation>
			{
				new CursorVariation().Set("targetStyle", CursorStyle.Normal).Set("texture", Placeholder.Texture("CursorNormal")),
				new CursorVariation().Set("targetStyle", CursorStyle.Interactable).Set("texture", Placeholder.Texture("CursorInteractable")),
			}))
			.Set("objectBuilder", HostAssets.Coins(new ObjectBuilder().Set("flyingLabelTextPrefab", FlyingLabel())))
			.Set("transitionPrefab", Build.Prefab("Transition").Add<Transition>().Set("texture", Placeholder.Texture("TransitionBlack")))
			.Set("_casting", HostAssets.Casting());

		var cam = Build.Root("Main Camera");
		cam.tag = "MainCamera";
		cam.transform.position = new Vector3(0, 0, -10);
		var camera = cam.Add<Camera>();
		camera.orthographic = true;
		camera.orthographicSize = 8;
		cam.Add<CameraManager>();
		cam.Add<TrackingCamera>();

		Build.Root("UIManager").Add<UIManager>();
		Build.Root("SaveManager").Add<SaveManagerMonoBehaviour>()
			.Set("saveFilesData", new List<string> { "SaveSlot1", "SaveSlot2", "SaveSlot3" })
			.Set("savableObjectsSO", HostAssets.Savables());
		Build.Root("EventSystem").Add<EventSystem>();
		var managers = Build.Root("Managers");
		managers.Add<SteamAchievements>();
		managers.Add<Overlay>();
		managers.Add<SpecialFourStackRune>();
		PlayerMachine();
		PauseCanvas();
		HostAssets.EnemyMachines();
		HostAssets.AllyMachines();
		HostAssets.Challenges();
	}

	/// <summary>The pooled text that flies up from a point: damage, heals, pickups.</summary>
	static FloatingText FlyingLabel()
	{
		var go = Build.Prefab("FlyingLabel");
		go.Add<Text>();
		return go.Add<FloatingText>();
	}

	/// <summary>The pause menu: MasterController hands itself to GameManager on Awake and hides.</summary>
	static void PauseCanvas()
	{
		var root = Build.Root("PauseCanvas");
		var canvas = root.Add<Canvas>();
		var settingPanel = root.Child("SettingPanel", false);
		var controller = root.Add<MasterController>();
		controller.Set("playerCanvas", canvas)
			.Set("pauseButtonsScene", PauseButtons(root, controller))
			.Set("quitPrompPrefab", ArenaQuitPrompt())
			.Set("bookAnimator", Placeholder.Animator(root.Child("PauseBook"), "PauseBook", "IdleBook"))
			.Set("panelImage", root.Child("PanelImage").Add<Image>())
			.Set("settingPanel", settingPanel)
			.Set("settings", settingPanel.Child("Settings"))
			.Set("controllerPanel", settingPanel.Child("ControllerPanel", false));
		SettingsPanel(settingPanel.transform, "Settings", "ControllerPanel", controller, "CloseSettings");
		PauseSpellbookButton(controller);
		PauseStatsButton(controller);
	}

	/// <summary>The pause menu's book picture that opens the spellbook (shut in the Arena), second in the buttons' list.</summary>
	static void PauseSpellbookButton(MasterController controller)
	{
		var go = controller.transform.Find("PauseButtons").gameObject.Child("SpellbookButton");
		go.Add<Image>().sprite = Placeholder.Sprite("SpellbookButton");
		go.Add<EnableSpellbook>();
		var button = go.Add<Button>();
		EngineHost.AddPersistentListener(button.onClick, controller, nameof(MasterController.OpenSpellbook));
		controller.Get<List<Button>>("pauseButtonsScene").Insert(1, button);
	}

	/// <summary>The pause menu's buttons, which MasterController hides while the book is open and locks under the quit prompt.</summary>
	static List<Button> PauseButtons(GameObject root, MasterController controller)
	{
		var list = root.Child("PauseButtons");
		var buttons = new List<Button>();
		foreach (var (name, mark, click) in new[]
		{
			("ContinueButton", TextMarker.SubmenuContinue, "CloseSubMenu"), ("SettingsButton", TextMarker.Settings, "OpenSettings"),
			("QuitButton", TextMarker.Quit, "Quit"),
		})
		{
			var go = list.Child(name);
			var button = go.Add<Button>();
			EngineHost.AddPersistentListener(button.onClick, controller, click);
			go.LocalizedText("Text", mark);
			buttons.Add(button);
		}
		return buttons;
	}

	/// <summary>The Arena's question on Quit: the main menu, the Lobby, or back to the pause menu (MasterController wires them).</summary>
	static ArenaQuitPrompt ArenaQuitPrompt()
	{
		var go = Build.Prefab("ArenaQuitPrompt");
		go.Add<UIAgent>();
		Button Choice(string name, TextMarker mark)
		{
			var button = go.Child(name).Add<Button>();
			button.gameObject.LocalizedText("Text", mark);
			return button;
		}
		return go.Add<ArenaQuitPrompt>().Set("buttonMenu", Choice("MenuButton", TextMarker.SubmenuReturnToMenu))
			.Set("buttonLobby", Choice("LobbyButton", TextMarker.SubmenuHallOfPreparation)).Set("buttonClose", Choice("CloseButton", TextMarker.SubmenuClose));
	}

	/// <summary>The first picture: any key or button goes on to the main menu.</summary>
	static void IntroImage()
	{
		var canvas = Build.Root("IntroCanvas");
		canvas.Add<Canvas>();
		canvas.Child("IntroImage").Add<Image>().sprite = Placeholder.Sprite("IntroImage");
		canvas.LocalizedText("PressAnyButton", TextMarker.PressAnyButton);
		Build.Root("AnyKeyNewScene").Add<AnyKeyNewScene>();
	}
}
