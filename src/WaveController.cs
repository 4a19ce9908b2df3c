/*
 * Runs the wave sequence of the game manager's active challenge. For normal challenges, the
 * player's arrival at its target position plays the seasonal intro dialogue, and the dialogue's
 * end starts the waves. For boss challenges, arrival starts the waves at once and locks the player
 * immobile; when the game manager reports the boss done spawning, the dialogue plays, and its end
 * frees the player. Update cycles through Waiting, Spawning and JustSpawned, but only once the
 * arrival callback has been cleared. Each cleared wave except the last shows a growing "wave
 * completed" banner; clearing the last kills allies and opens the reward panel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.UI;

public class WaveController : MonoBehaviour
{
    /// <summary>
    /// Serialized, but Start overwrites it with the game manager's active challenge.
    /// </summary>
    [SerializeField] private Challenge activeChallenge;
    [SerializeField] internal InteractDialogue announcerScene;
    [SerializeField] Text textObject;
    /// <summary>
    /// The banner currently shown. It is destroyed when the next wave starts spawning, when the
    /// game is quitting, or when the challenge ends.
    /// </summary>
    Text tmp;
    /// <summary>
    /// Seconds spent in Waiting between waves. It is not serialized, so it stays at 2 unless code
    /// changes it.
    /// </summary>
    float timeBetweenWaves = 2f;
    /// <summary>
    /// Seconds left in Waiting; Update subtracts deltaTime from it each frame.
    /// </summary>
    [SerializeField] private float waveCountdown;
    /// <summary>
    /// Index in Waves of the next wave to spawn. It also equals the number of waves spawned so far,
    /// which the banner displays, and reaches Waves.Length once every wave has spawned.
    /// </summary>
    private int nextWave;
    public int NextWave { get => nextWave; set => nextWave = value; }
    /// <summary>
    /// The banner's scale grows by this much per second, starting from 1, until its x scale reaches
    /// 1 + maxTextGrowth; with both at 0.5 that takes about one second.
    /// </summary>
    [SerializeField] float textGrowRate = .5f;
    [SerializeField] float maxTextGrowth = .5f;
    /// <summary>
    /// Set true while the reward panel is being opened, and false on any frame where the
    /// challenge-end condition does not hold.
    /// </summary>
    [SerializeField] private bool challengeEnded;
    /// <summary>
    /// Two instances are spawned between waves, at y = 14 and y = -14.
    /// </summary>
    [SerializeField] private CameraFocus focusPrefab;
    private bool grow;
    private CameraFocus cf1;
    private CameraFocus cf2;
    private Stage state;
    void Start()
    {
        activeChallenge = UnitySingleton<GameManager>.Instance.ActiveChallenge;
        waveCountdown = timeBetweenWaves;
        // Chooses which method runs when the player reaches its target position; Update's wave
        // logic stays blocked until that method clears the callback.
        if (!activeChallenge.IsBossChallenge)
            PlayerAuto.Instance.OnReachedTargetPosition = AnnounceTalk;
        else
            PlayerAuto.Instance.OnReachedTargetPosition = BossAppearance;
    }

    /// <summary>
    /// Starts waves immediately for a boss challenge and freezes the player until the boss dialogue
    /// ends.
    /// </summary>
    private void BossAppearance()
    {
        announcerScene.npcImage = activeChallenge.BossNpcImage;
        // Unsubscribed again in BossDoneSpawning, so the handler runs once per subscription.
        UnitySingleton<GameManager>.Instance.BossDoneSpawning += BossDoneSpawning;
        state = Stage.Waiting;
        // A zero countdown makes Waiting switch to Spawning on the next Update, so the first wave
        // follows one frame after that.
        waveCountdown = 0;
        PlayerAuto.Instance.OnReachedTargetPosition = null;
        // An infinite timer keeps the player in PlayerImmobile until BossDoneTalking resets it to
        // 0.
        GameManager.Player.ImmobileTimer = Mathf.Infinity; ;
        GameManager.Player.MachineInstance.ChangeState(PlayerImmobile.Instance, GameManager.Player);
    }

    private void BossDoneSpawning()
    {
        // Unsubscribing first keeps a repeated event from replaying the dialogue.
        UnitySingleton<GameManager>.Instance.BossDoneSpawning -= BossDoneSpawning;
        AnnounceTextForSeason();
        // Added after the dialogue is enabled, so the player is released when this dialogue
        // finishes.
        announcerScene.OnDialogueDone.AddListener(BossDoneTalking);
    }

    private void BossDoneTalking()
    {
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;
        GameManager.Player.ImmobileTimer = 0f;
        // Removed so that later dialogues do not reset the timer again.
        announcerScene.OnDialogueDone.RemoveListener(BossDoneTalking);
    }

    /// <summary>
    /// Runs when the intro dialogue ends. Clearing the callback unblocks Update, and the zero
    /// countdown starts the first wave within two frames.
    /// </summary>
    private void FirstSpawn()
    {
        state = Stage.Waiting;
        waveCountdown = 0;
        PlayerAuto.Instance.OnReachedTargetPosition = null;
    }

    private void AnnounceTalk()
    {
        AnnounceTextForSeason();
        announcerScene.OnDialogueDone.AddListener(FirstSpawn);
    }

    /// <summary>
    /// Picks one dialogue marker from the season and the chosen challenge ID, then enables
    /// announcerScene with it. IDs 1–4 give that season's intro and 5 gives the boss appearance;
    /// for example, Fall with ID 4 uses AutumnIntro4Neve.
    /// </summary>
    private void AnnounceTextForSeason()
    {
        Season season = activeChallenge.Season;
        switch (season)
        {

            // Spring is the only season with a default case. In any other season, an ID outside
            // 1–5 leaves Dialogues unchanged and announcerScene unenabled.
            case Season.Spring:
                switch (UnitySingleton<GameManager>.Instance.ChosenChallengeID)
                {
                    case 1:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SpringIntro1 };
                        announcerScene.enabled = true;
                        break;
                    case 2:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SpringIntro2 };
                        announcerScene.enabled = true;
                        break;
                    case 3:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SpringIntro3 };
                        announcerScene.enabled = true;
                        break;
                    case 4:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SpringIntro4 };
                        announcerScene.enabled = true;
                        break;
                    case 5:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.TerrarianAppearance };
                        announcerScene.enabled = true;
                        break;
                    // Any Spring ID other than 1–5 falls back to the same marker as ID 5.
                    default:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.TerrarianAppearance };
                        announcerScene.enabled = true;
                        break;
                }

                break;

            case Season.Summer:
                switch (UnitySingleton<GameManager>.Instance.ChosenChallengeID)
                {
                    case 1:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SummerIntro1 };
                        announcerScene.enabled = true;
                        break;
                    case 2:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SummerIntro2 };
                        announcerScene.enabled = true;
                        break;
                    case 3:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SummerIntro3 };
                        announcerScene.enabled = true;
                        break;
                    case 4:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.SummerIntro4 };
                        announcerScene.enabled = true;
                        break;
                    case 5:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.AshbelAppearance };
                        announcerScene.enabled = true;
                        break;
                }
                break;

            case Season.Fall:
                switch (UnitySingleton<GameManager>.Instance.ChosenChallengeID)
                {
                    case 1:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.AutumnIntro1 };
                        announcerScene.enabled = true;
                        break;
                    case 2:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.AutumnIntro2 };
                        announcerScene.enabled = true;
                        break;
                    case 3:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.AutumnIntro3 };
                        announcerScene.enabled = true;
                        break;
                    case 4:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.AutumnIntro4Neve };
                        announcerScene.enabled = true;
                        break;
                    case 5:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.ElymasAppearance };
                        announcerScene.enabled = true;
                        break;
                }
                break;

            case Season.Winter:
                switch (UnitySingleton<GameManager>.Instance.ChosenChallengeID)
                {
                    case 1:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.WinterIntro1 };
                        announcerScene.enabled = true;
                        break;
                    case 2:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.WinterIntro2 };
                        announcerScene.enabled = true;
                        break;
                    case 3:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.WinterIntro3 };
                        announcerScene.enabled = true;
                        break;
                    case 4:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.WinterIntro4 };
                        announcerScene.enabled = true;
                        break;
                    case 5:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.NeveAppearance };
                        announcerScene.enabled = true;
                        break;
                }

                break;

            case Season.Blood:
                switch (UnitySingleton<GameManager>.Instance.ChosenChallengeID)
                {
                    case 1:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.BloodIntro1 };
                        announcerScene.enabled = true;
                        break;
                    case 2:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.BloodIntro2 };
                        announcerScene.enabled = true;
                        break;
                    case 3:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.BloodIntro3 };
                        announcerScene.enabled = true;
                        break;
                    case 4:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.BloodIntro4 };
                        announcerScene.enabled = true;
                        break;
                    case 5:
                        announcerScene.Dialogues = new List<TextMarker> { TextMarker.ParthaxAppearance };
                        announcerScene.enabled = true;
                        break;
                }

                break;
        }
    }

    void Update()
    {
        // Drops the banner while the game is quitting, before any other check.
        if (UnitySingleton<GameManager>.Instance.IsQuitting && tmp != null)
        {
            Destroy(tmp.gameObject);
        }

        // With no player, or a dead player, nothing below runs, including wave progress and banner
        // growth.
        if (GameManager.Player == null || GameManager.Player.ActiveState == PlayerDead.Instance) return;
        // The challenge counts as finished once every wave has spawned and the arena has no
        // enemies left.
        if (activeChallenge != null && activeChallenge.Waves.Length == NextWave &&
            UnitySingleton<GameManager>.Instance.EnemiesInArena.Count <= 0)
        {
            // Repeats every frame until the game manager marks the reward panel closed.
            if (!UnitySingleton<GameManager>.Instance.RewardPanelClosed)
            {
                if (tmp != null)
                    Destroy(tmp.gameObject);

                // Walks backwards so the indices stay valid if a state change removes an ally from
                // AlliesInArena.
                for (int i = UnitySingleton<GameManager>.Instance.AlliesInArena.Count - 1;
                    i >= 0;
                    i--)
                {
                    UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).MachineInstance
                        .ChangeState<AllyDeath>(UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i));
                }

                challengeEnded = true;
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
                    UnitySingleton<GameManager>.Instance.AlliesInArena[i].MachineInstance
                        .ChangeState<AllyDeath>(UnitySingleton<GameManager>.Instance.AlliesInArena[i]);
                GameManager.Player.PlayerUI.RewardPanel.SetActive(true);
            }

            // Keeps the countdown full for as long as the end condition holds.
            waveCountdown = timeBetweenWaves;
        }
        else
            challengeEnded = false;

        if (PlayerAuto.Instance.OnReachedTargetPosition == null)
        {
            switch (state)
            {
                case Stage.Spawning:
                    // Any active archspell is destroyed before each wave spawns.
                    if (UnitySingleton<GameManager>.Instance.ActiveArchspell)
                        Destroy(UnitySingleton<GameManager>.Instance.ActiveArchspell.gameObject);
                    SpawnWave();
                    break;
                case Stage.Waiting:
                    // With the 2 second default at about 60 fps, the countdown lasts roughly 120
                    // frames and is then refilled for the next wait.
                    if (waveCountdown <= 0)
                    {
                        waveCountdown = timeBetweenWaves;

                        if (tmp != null)
                            Destroy(tmp.gameObject);
                        state = Stage.Spawning;
                    }
                    else
                        waveCountdown -= Time.deltaTime;

                    break;
                case Stage.JustSpawned:
                    // After the last wave, WaveCompleted changes nothing, so the state remains
                    // JustSpawned.
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena.Count <= 0) WaveCompleted();
                    break;
            }

            // Enlarges the banner each frame while grow is set.
            if (grow)
            {
                // Leaves Update entirely while grow is set but no banner exists; grow stays true
                // until a new banner reaches its maximum size.
                if (tmp == null)
                    return;
                tmp.gameObject.transform.localScale += Vector3.one * textGrowRate * Time.deltaTime;
                // Only the x scale is checked, but all axes grow at the same rate.
                if (tmp.transform.localScale.x >= 1 + maxTextGrowth)
                {
                    grow = false;
                }
            }
        }
    }

    /// <summary>
    /// The state is set before spawning, so it becomes JustSpawned even if no wave is left.
    /// </summary>
    private void SpawnWave()
    {
        state = Stage.JustSpawned;

        try
        {
            // With NextWave past the end, the indexer throws before the increment, so NextWave
            // stays at Waves.Length.
            activeChallenge.Waves[NextWave].SpawnAll();
            NextWave++;
        }
        catch (IndexOutOfRangeException)
        {
            print("Theres no more waves in the active challenge");
        }
    }

    /// <summary>
    /// Runs when the arena empties after a spawn. It does anything only while waves remain, and it
    /// restarts the countdown and shows the banner.
    /// </summary>
    private void WaveCompleted()
    {
        if (nextWave < activeChallenge.Waves.Length)
        {
            // The focus objects are created only when a prefab is assigned. Each gets Ismoving set
            // and waitForDestroy set to 4.
            if(activeChallenge.Waves.Length > nextWave && focusPrefab != null)
            {
                cf1 = Instantiate(focusPrefab);
                cf1.transform.position = new Vector2(0, 14);
                cf2 = Instantiate(focusPrefab);
                cf2.transform.position = new Vector2(0, -14);
                cf1.Ismoving = true;
                    cf1.waitForDestroy = 4;
                cf2.Ismoving = true;
                    cf2.waitForDestroy = 4;
            }

            state = Stage.Waiting;
            waveCountdown = timeBetweenWaves;
            tmp = Instantiate(textObject);
        
            // The banner is parented to the shared enemy health bar canvas and placed 3 units up
            // in local space, at scale 1, so that growth starts from 1.
            tmp.transform.SetParent(Enemy.HealthBarCanvas.transform);
            tmp.gameObject.SetActive(true);
            tmp.transform.localPosition = new Vector2(0, 3);
            tmp.transform.localScale = Vector3.one;
            grow = true;
            // NextWave has already been incremented by SpawnWave, so after the second of five
            // waves this reads "<Wave> 2 - 5 <Completed>", with the localized words.
            tmp.text = LocalizationKit.Instance[TextMarker.Wave] + " " + nextWave + " - "
                       + activeChallenge.Waves.Length + " " + LocalizationKit.Instance[TextMarker.Completed];
            MasterAudio.PlaySound("Incoming_Wave");
        }
    }
}
