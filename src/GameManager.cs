/*
 * Keeps one persistent GameManager that holds global game state and drives scene changes, pausing,
 * audio volumes and the arena's enemy and ally lists. Scenes are loaded additively on top of the
 * manager's own scene. SceneTransition records the target and can wait for a fade Transition.
 * Transition_TransitionDone then loads the new scene and unloads the previous one, and
 * OnSceneLoaded clears the pending name and activates the new scene at the end of the frame.
 * TogglePause flips the paused flag together with the pause canvas, Time.timeScale, the SFX bus
 * and the player's HUD, and raises OnPauseToggle and OnPause. Static accessors such as MusicVol,
 * Player and StaticData all go through the singleton instance, so they need Awake to have run
 * first.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Xml.Serialization;

using DarkTonic.MasterAudio;

using Storage;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Audio;

using static GameManager;
using static XboxSignInManager;
using TextSystems;

/// <summary>
/// The main manager-class for the game, contains all global events,
/// functions and variables that are needed throughout the game.
/// </summary>
public class GameManager : UnitySingleton<GameManager>
{
	#region Inspector

	/// <summary>
	/// Defaults to true and is exposed read-only through InDevelopment.
	/// </summary>
	[Space, SerializeField]
	private bool
	inDevelopment = true;

	[SerializeField]
	private bool
	disabledSteamForIxdetix;

	[SerializeField]
	private bool
	unlockBlood;

	[SerializeField]
	private bool
	unlockLight;

	/// <summary>
	/// Its GameObject is shown and hidden by TogglePause, and deactivated in
	/// Transition_TransitionDone when it is not null.
	/// </summary>
	[SerializeField, Space]
	internal MasterController
	pauseCanvas;

	/// <summary>
	/// Receives the exposed parameters MusicVol, SfxVol and MasterVol from the static volume
	/// setters.
	/// </summary>
	[SerializeField]
	private AudioMixer mainMixer;

	/// <summary>
	/// Each entry is initialized in list order during Awake.
	/// </summary>
	[SerializeField]
	private List<ScriptableObjectManager>
	infoManagers = new List<ScriptableObjectManager>();

	[SerializeField]
	private int challengeID;

	[SerializeField]
	private Season seasonName;

	[SerializeField]
	private int challengeExp;

	[SerializeField]
	private int pickedChallengeID;

	[SerializeField]
	private string pickedChallengeName;

	[SerializeField]
	private Spell rewardSpell;

	[SerializeField]
	private ArchSpellItem archRewardSpell;

	/// <summary>
	/// Opened and disabled together by PlayBothChestAnimations; null entries are skipped.
	/// </summary>
	[SerializeField]
	internal List<GameObject>
	chestObjects = new List<GameObject>();

	[SerializeField]
	private LocalizationKit textHandlerSO;

	[SerializeField]
	private ControlManager controlManagerSO;

	[NonSerialized]
	internal int Priority;

    #endregion Inspector

    #region Properties

    public bool Expo;
    public bool IsQuitting { get; set; }
	public bool IntroLobby { get => introLobby; set => introLobby = value; }

    /// <summary>
    /// Does nothing on any platform other than Xbox One; there it creates the data-platform plugin
    /// and the storage, streaming-install, text-systems, users and achievements managers in that
    /// order. Being static, it does not depend on the singleton instance and must be called
    /// explicitly.
    /// </summary>
    public static void InitializeXbox()
	{
		if (Application.platform == RuntimePlatform.XboxOne)
		{
			DataPlatform.DataPlatformPlugin.InitializePlugin(0);
			StorageManager.Create();
			StreamingInstall.StreamingInstallManager.Create(0);
			TextSystemsManager.Create(0);
			Users.UsersManager.Create(0);
			DataPlatform.AchievementsManager.Create();
		}
	}

    public bool DisabledSteamForIxdetix { get => disabledSteamForIxdetix; }
    public bool UnlockBlood { get => unlockBlood; }
    public bool UnlockLight { get => unlockLight; }
    public bool CanSpawnAlly { get; set; }
	public bool StartingChallengeCheck { get; set; }
	public Vector2 OldPlayerTransform { get => oldPlayerTransform;
		set => oldPlayerTransform = value;
	}
	public bool SideRoom { get => sideRoom; set => sideRoom = value; }
	public ArchSpellItem ArchRewardSpell { get => archRewardSpell; set => archRewardSpell = value; }
	public UISlide PanelUiSlide { get; set; }
	public float RewardTeleporterTimer { get; set; }
	public float RewardAlpha { get; set; }
	public bool RewardPanelClosed { get; set; }
	public int PickedChallengeID { get => pickedChallengeID; set => pickedChallengeID = value; }
	public string PickedChallengeName { get => pickedChallengeName; set => pickedChallengeName = value; }
	public Challenge ChallengeButtonInfo { get; set; }
	public Spell RewardSpell { get => rewardSpell; set => rewardSpell = value; }

	public ArchSpell ActiveArchspell { get; set; }
	public int ChosenChallengeID { get; set; }
	public bool SavePlayerTransform { get; set; }
	public bool ReloadPanel { get => reloadPanel; set => reloadPanel = value; }
	public int ChallengeExp { get => challengeExp; set => challengeExp = value; }

	public bool AllowMovement { get; set; }
	public bool NewGamePressed { get; set; }
	public Season SeasonName { get => seasonName; set => seasonName = value; }

    /// <summary>
    /// Each volume setter stores the value on the instance and pushes it unchanged to the mixer
    /// parameter of the same name. The getter returns only the stored value, which starts at 1; the
    /// mixer is never read back.
    /// </summary>
    public static float MusicVol
	{
		get { return UnitySingleton<GameManager>.Instance.musicVol; }
		set
		{
			UnitySingleton<GameManager>.Instance.musicVol = value;
			UnitySingleton<GameManager>.Instance.mainMixer.SetFloat("MusicVol", value);
        }
	}

	public static float SfxVol
	{
		get { return UnitySingleton<GameManager>.Instance.sfxVol; }
		set {
			UnitySingleton<GameManager>.Instance.sfxVol = value;
			UnitySingleton<GameManager>.Instance.mainMixer.SetFloat("SfxVol", value);
        }
	}

	public static float MasterVol
	{
		get { return UnitySingleton<GameManager>.Instance.masterVol; }
		set {
			UnitySingleton<GameManager>.Instance.masterVol = value;
			UnitySingleton<GameManager>.Instance.mainMixer.SetFloat("MasterVol", value);
        }
	}

	public static Cursor Cursor
	{
		get { return UnitySingleton<GameManager>.Instance.cursor; }
	}

	public static ObjectBuilder ObjectBuilder
	{
		get { return UnitySingleton<GameManager>.Instance.objectBuilder; }
	}

	/// <summary>
	/// Creates a StaticData on first access if none exists; Awake always assigns a fresh one,
	/// replacing anything this getter created before.
	/// </summary>
	public static StaticData StaticData
	{
		get
		{
			if (UnitySingleton<GameManager>.Instance.staticData == null)
			{
				UnitySingleton<GameManager>.Instance.staticData = new StaticData();
			}
			return UnitySingleton<GameManager>.Instance.staticData;
		}
	}

	/// <summary>
	/// Returns a read-only view over the live list, so changes must go through AddEnemy,
	/// RemoveEnemy and ClearEnemiesInArena; the view still reflects later changes.
	/// </summary>
	public ReadOnlyCollection<Enemy> EnemiesInArena
	{
		get { return enemiesInArena.AsReadOnly(); }
	}

	public ReadOnlyCollection<Ally> AlliesInArena
	{
		get { return alliesInArena.AsReadOnly(); }
	}

	public Action OnPause { get; set; }

	public int PlayerLayer { get; private set; }
	public int NonEnemyLayer { get; private set; }

	#endregion Properties

	#region Methods

	public bool InDevelopment { get => inDevelopment; }

	/// <summary>
	/// Calls FindObjectOfType when the cached field is empty or refers to a destroyed object
	/// (Unity's null check), then caches the result. SceneTransition relies on this getter filling
	/// the player field before it reads that field directly.
	/// </summary>
	public static Player Player
	{
		get
		{
			if (!UnitySingleton<GameManager>.instance.player)
				UnitySingleton<GameManager>.instance.player = FindObjectOfType<Player>();
			return UnitySingleton<GameManager>.Instance.player;
		}
	}

	/// <summary>
	/// A spell already in the list is ignored, so each spell appears at most once.
	/// </summary>
	public void AddEnemySpell(EnemySpell spell)
	{
		if (!EnemySpells.Contains(spell))
		{
			EnemySpells.Add(spell);
		}
	}

	public void AddEnemy(Enemy enemy)
	{
		if (!enemiesInArena.Contains(enemy))
		{
			enemiesInArena.Add(enemy);
		}
	}

	/// <summary>
	/// EnemiesInArenaIsZero fires only when this removal empties the list, and never from
	/// ClearEnemiesInArena. Example: with two enemies, the first removal leaves one and fires
	/// nothing; the second leaves zero and fires the event.
	/// </summary>
	public void RemoveEnemy(Enemy enemy)
	{
		if (enemiesInArena.Contains(enemy))
		{
			enemiesInArena.Remove(enemy);
			if (enemiesInArena.Count == 0 && EnemiesInArenaIsZero != null)
				EnemiesInArenaIsZero();
		}
	}

	internal void ClearEnemiesInArena()
	{
		enemiesInArena.Clear();
	}

	public void AddAlly(Ally ally)
	{
		if (!alliesInArena.Contains(ally))
		{
			alliesInArena.Add(ally);
		}
	}

	public void RemoveAlly(Ally ally)
	{
		if (alliesInArena.Contains(ally))
		{
			alliesInArena.Remove(ally);
		}
	}

	/// <summary>
	/// NewGamePressed stays true until LoadGame clears it; the reset and save start both finish
	/// before the two-second fade to Intro begins.
	/// </summary>
	public void NewGame()
	{
		NewGamePressed = true;
		ResetInfo();
		RSingletonSO<SaveManager>.Instance.StartSave();
		SceneTransition("Intro", true, 2f);
	}

	/// <summary>
	/// Returns every save-tracked asset (level, gold, potions and the rest), then season, spell bar
	/// and player progress to a fresh-game state. Each spell and rune loses its Unlocked flag before
	/// its slot is nulled, otherwise the item would stay flagged unlocked with no slot pointing to it.
	/// </summary>
	private void ResetInfo()
    {
		UnitySingleton<SaveManagerMonoBehaviour>.Instance.NewGame();
		SeasonManager.Instance.ReachInSeason = 1;
		SeasonManager.Instance.CurrentSeason = Season.Spring;
		SeasonManager.Instance.LastChosenSeason = Season.Spring;
		Functions.Instance.ResetEntries();
		SpellbarManager.Instance.SpellBar.ClearAll();
		PlayerInfo.Instance.Ending = -1;
		PlayerInfo.Instance.SpellBookIsConnected = true;

		for (int i = 0; i < PlayerInfo.Instance.UnlockedSpells.Length; i++)
		{
			if (PlayerInfo.Instance.UnlockedSpells[i] != null)
            {
				PlayerInfo.Instance.UnlockedSpells[i].Unlocked = false;
			}
			PlayerInfo.Instance.UnlockedSpells[i] = null;
		}

		for (int i = 0; i < PlayerInfo.Instance.UnlockedRunes.Length; i++)
		{
			if (PlayerInfo.Instance.UnlockedRunes[i] != null)
			{
				PlayerInfo.Instance.UnlockedRunes[i].Unlocked = false;
			}
			PlayerInfo.Instance.UnlockedRunes[i] = null;
		}

		// With every slot emptied, the Fireball spell and the Burn rune are granted again as the
		// starting kit.
		PlayerInfo.Instance.UnlockSpell(StaticData.Spells.Find(s => s.SpellPrefab.Spell == SpellEnum.Fireball), false);
		PlayerInfo.Instance.UnlockRune(StaticData.Runes.Find(r => r.NameOfItem == TextMarker.BurnName), true);
		PlayerInfo.Instance.CreditSeen = false;
	}

	/// <summary>
	/// Unlike NewGame, nothing is reset before the fade to Lobby.
	/// </summary>
	public void LoadGame()
	{
		NewGamePressed = false;
		SceneTransition("Lobby", true, 2f);
	}

	#endregion Methods

	#region General

	protected override void OnDestroy()
	{
		base.OnDestroy();
	}

	/// <summary>
	/// Cursor setup and the control manager run before base.Awake, which either registers this
	/// object as the instance or destroys it as a duplicate; the rest of this method runs after
	/// that call in both cases.
	/// </summary>
	protected override void Awake()
	{
		cursor.Awake();
		Instantiate(controlManagerSO).Init();
		base.Awake();
		_casting.SetStateInstance();
		textHandlerSO.OnInstantiated();
		// NameToLayer returns -1 for a layer name that does not exist.
		NonEnemyLayer = LayerMask.NameToLayer("NonEnemy");
		PlayerLayer = LayerMask.NameToLayer("Player");
		AllowMovement = true;

		for (int i = 0; i < infoManagers.Count; i++)
		{
			infoManagers[i].Init();
		}

		Time.timeScale = 1f;
		staticData = new StaticData();
		CanPause = false;
		// These three handlers carry out the loading sequence that SceneTransition starts.
		SceneManager.sceneLoaded += OnSceneLoaded;
		SceneManager.sceneUnloaded += OnSceneUnloaded;
		SceneManager.activeSceneChanged += OnActiveSceneChanged;

		// With only the manager's own scene loaded, play starts from IntroImage without a fade.
		// Otherwise the scene at index 1 becomes lastLoadedScene, so the next transition unloads
		// it, and it is made active at the end of the frame.
		if (SceneManager.sceneCount <= 1)
		{
			SceneTransition("IntroImage", false, 1.5f);
		}
		else
		{
			var loadedScene = SceneManager.GetSceneAt(1);
			lastLoadedScene = loadedScene;
			Debug.Log("GameManager: Setting '" + loadedScene.name + "' as the active scene.");
			StartCoroutine(SetActiveSceneDelayed(loadedScene));
		}
	}

	/// <summary>
	/// Waits until the end of the frame before activating the scene and clearing ChangingScene.
	/// </summary>
	private IEnumerator SetActiveSceneDelayed(Scene scene)
	{
		yield return new WaitForEndOfFrame();
		SceneManager.SetActiveScene(scene);
		ChangingScene = false;
	}

	private void Update()
	{
		cursor.Update();

		// While paused the countdown uses unscaled time, because TogglePause sets timeScale to 0
		// and deltaTime would then be zero, freezing WaitForSeceonds.
		if (PlayerActions.Instance.WaitForSeceonds > 0)
			PlayerActions.Instance.WaitForSeceonds -= paused ? Time.unscaledDeltaTime : Time.deltaTime;
	}

	/// <summary>
	/// For each chest still present, sets the Animator's Open flag and records the chest's name in
	/// the table named "tbl" plus the name of the scene at index 1 (a scene named Lobby gives
	/// tblLobby). It then disables the chest's Interactable so the chest cannot be used again.
	/// </summary>
	public void PlayBothChestAnimations()
	{
		for (int i = 0; i < chestObjects.Count; i++)
		{
			if (chestObjects[i] != null)
			{
				chestObjects[i].GetComponent<Animator>().SetBool("Open", true);
				Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, chestObjects[i].gameObject.name);
				chestObjects[i].GetComponent<Interactable>().enabled = false;
			}
		}
	}

	#endregion General

	#region Pause

	/// <summary>
	/// Set to false by Awake and by every SceneTransition call.
	/// </summary>
	public bool CanPause { get; set; }

	// Gets if the game is paused
	public bool Paused
	{
		get { return paused; }
		// Setting Paused changes only the flag; the canvas, timeScale, SFX bus and HUD are updated
		// only by TogglePause.
		set
        {
			paused = value;
        }
	}

	#endregion Pause

	#region Scene

	/// <summary>
	/// CanSpawnAlly and CanPause change before the guard, so even an ignored call sets them. A
	/// non-null nameOfSceneBeingLoaded means a load is pending. OnSceneLoaded clears it once the
	/// target scene arrives, so a request made before then is dropped, not queued.
	/// </summary>
	public void SceneTransition(string targetScene, bool useFade = true, float transitionTime = 1.5f, Action sceneLoadedAction = null)
	{
		CanSpawnAlly = true;
		CanPause = false;

        if (nameOfSceneBeingLoaded != null)
        {
			return;
        }

        // Reading Player fills the cached player field used on the next lines. The player is held
        // immobile for 6 seconds, and UIManager is told a scene change is under way;
        // OnActiveSceneChanged clears that flag.
        if (Player != null)
        {
			player.ImmobileTimer = 6f;
			UnitySingleton<UIManager>.Instance.SceneChangeing = true;
			player.MachineInstance.ChangeState(PlayerImmobile.Instance, player);
        }

		nameOfSceneBeingLoaded = targetScene;
		// Only one callback is kept; it runs once after the target scene loads and is then
		// discarded.
		this.sceneLoadedAction = sceneLoadedAction;

		// With a fade, loading waits for the Transition's TransitionDone event; without one, it
		// starts immediately inside this call.
		if (useFade)
		{
			Transition tansitionGO = Instantiate(transitionPrefab);
			tansitionGO.TransitionDone += Transition_TransitionDone;
			tansitionGO.Init(false, transitionTime);
		}
		else
		{
			Transition_TransitionDone(this, EventArgs.Empty);
		}
	}

	/// <summary>
	/// Loading is additive, so the manager's own scene stays resident. The previous game scene is
	/// unloaded only if one was recorded; on the very first load lastLoadedScene is still the
	/// default, invalid Scene, so nothing is unloaded.
	/// </summary>
	private void Transition_TransitionDone(object sender, EventArgs e)
	{
		Time.timeScale = 1f;
		ChangingScene = false;

		if (pauseCanvas != null)
		{
			pauseCanvas.gameObject.SetActive(false);
		}

		SceneManager.LoadScene(nameOfSceneBeingLoaded, LoadSceneMode.Additive);
		if (lastLoadedScene.IsValid())
		{
			SceneManager.UnloadSceneAsync(lastLoadedScene);
		}
	}

	/// <summary>
	/// Other scenes loaded additively are ignored. Only the pending target sets CurrentSceneName,
	/// clears the pending name so SceneTransition accepts new requests, and becomes the scene
	/// unloaded by the next transition.
	/// </summary>
	private void OnSceneLoaded(Scene newScene, LoadSceneMode mode)
	{
		if (newScene.name != nameOfSceneBeingLoaded)
		{
			return;
		}

		CurrentSceneName = nameOfSceneBeingLoaded;
		nameOfSceneBeingLoaded = null;

		lastLoadedScene = newScene;
		StartCoroutine(OnSceneLoadedCoroutine(newScene));
	}

	/// <summary>
	/// The callback runs at the end of the frame, before the scene is made active, and is cleared
	/// afterwards so it cannot run again on a later load.
	/// </summary>
	private IEnumerator OnSceneLoadedCoroutine(Scene newScene)
	{
		yield return new WaitForEndOfFrame();

		if (sceneLoadedAction != null)
		{
			sceneLoadedAction();
		}

		sceneLoadedAction = null;
		SceneManager.SetActiveScene(newScene);
	}

	/// <summary>
	/// If the scene recorded as last loaded is unloaded while paused, TogglePause runs to leave the
	/// pause state, restoring timeScale, audio and HUD.
	/// </summary>
	private void OnSceneUnloaded(Scene scene)
	{
		if (scene == lastLoadedScene)
		{
			if (paused)
			{
				TogglePause();
			}
		}
	}

	/// <summary>
	/// Ends the SceneChangeing flag that SceneTransition set, once Unity switches the active scene.
	/// </summary>
	private void OnActiveSceneChanged(Scene oldScene, Scene newScene)
    {
		UnitySingleton<UIManager>.Instance.SceneChangeing = false;
    }

	/// <summary>
	/// Does nothing while StartingChallengeCheck is set. Otherwise the cursor lock is held from
	/// here until UnlockCursor releases it after its 0.3-second WaitForSeconds.
	/// </summary>
	public void TogglePause()
    {
        try
        {

            if (instance.StartingChallengeCheck)
                return;

            var lockToken = cursor.Lock();

            paused = !paused;
            pauseCanvas.gameObject.SetActive(paused);
            // Follows the paused flag: 0 while paused, else 1, whatever timeScale was set to meanwhile.
            Time.timeScale = paused ? 0 : 1;

            // Listeners receive the new state, so true means the game has just paused.
            if (OnPauseToggle != null)
                OnPauseToggle(paused);

            if (paused)
            {
                if (Player != null)
                {
                    Player.PlayerUI.dashCooldown.gameObject.SetActive(false);
                    Player.PlayerUI.SelectedImage.gameObject.SetActive(false);
                    Player.PlayerUI.MenuButton.SetActive(false);
                }
                // Only the SFX bus is paused; other buses keep playing.
                MasterAudio.PauseBus("SFX");
            }
            else
            {
                if (Player != null)
                {
                    Player.PlayerUI.dashCooldown.gameObject.SetActive(true);
                    Player.PlayerUI.SelectedImage.gameObject.SetActive(true);
                    Player.PlayerUI.MenuButton.SetActive(true);
                }
                MasterAudio.UnpauseBus("SFX");

            }

            if (OnPause != null)
                OnPause();

            MasterAudio.PlaySound("UI_click_1");
            StartCoroutine(UnlockCursor(lockToken));

            // When unpausing, the StatScreen scene is also unloaded.
            string name = SceneManager.GetSceneByName("StatScreen").name;

            if (!paused && name != null)
                SceneManager.UnloadSceneAsync("StatScreen");
        }
        catch
        {
        }
	}

	private IEnumerator UnlockCursor(CursorLockToken token)
	{
		yield return new WaitForSeconds(0.3f);
		token.Unlock();
	}

	#endregion Scene

	#region Fields

	internal List<SpellObject> ActiveSpells = new List<SpellObject>();

	internal bool ShakeCam = true;

	List<Ally> alliesInArena = new List<Ally>();

	[SerializeField, Space]
	internal List<EnemySpell> EnemySpells = new List<EnemySpell>();

	/// <summary>
	/// Volumes start at 1 and reach the mixer only once a setter runs.
	/// </summary>
	private float musicVol = 1;
	private float sfxVol = 1;
	private float masterVol = 1;

	List<Enemy> enemiesInArena = new List<Enemy>();

	internal string CurrentSceneName = string.Empty;

	/// <summary>
	/// ChangingScene is cleared by Transition_TransitionDone and by SetActiveSceneDelayed.
	/// </summary>
	internal bool BossIsTalking, ChangingScene;

	internal Action BossDoneSpawning;
	/// <summary>
	/// Invoked by RemoveEnemy when a removal empties the arena.
	/// </summary>
	internal Action EnemiesInArenaIsZero;
	internal Action<bool> OnPauseToggle;

	internal Challenge ActiveChallenge;

	internal bool QuitGame;

	[SerializeField]
	private Cursor cursor;

	[SerializeField]
	private ObjectBuilder objectBuilder;

	private StaticData staticData;
	private Player player;

	[SerializeField]
	private Transition transitionPrefab;

	[SerializeField]
	private bool sideRoom;

	[SerializeField]
	private bool introLobby;

	[SerializeField]
	internal SpellbookController SpellbookController;

	[SerializeField]
	private PlayerCasting _casting;

	private bool paused;

	/// <summary>
	/// Holds an invalid default Scene until the first load completes or Awake adopts an already
	/// open scene.
	/// </summary>
	private Scene lastLoadedScene;
	/// <summary>
	/// Non-null only while a transition is pending; SceneTransition uses it as its lock.
	/// </summary>
	private string nameOfSceneBeingLoaded = null;
	private Action sceneLoadedAction;

	private bool reloadPanel;
	/// <summary>
	/// 1920 / 6 = 320 and 1080 / 6 = 180, a 16:9 size one sixth of 1920 by 1080.
	/// </summary>
	public const int GameWidth = 1920 / 6;
	public const int GameHeight = 1080 / 6;

	private Vector2 oldPlayerTransform;

	#endregion Fields
}
