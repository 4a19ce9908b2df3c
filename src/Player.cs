/*
 * Drives the player character each frame: it reads input through PlayerActions, counts down spell,
 * dash, invincibility, teleport and mana-regeneration timers, and requests states on the inherited
 * state machine (dash, channeling, arch cast, default) before running its active states. Start
 * handles entry for each scene (arena walk-in, lobby teleport landing, side-room return) and sizes
 * the per-slot cooldown arrays from the spell bar. Spell selection works through positionOfSpell,
 * an ordered list of slot indices in which 4 stands for the arch spell, with spellIteration as the
 * cursor into it. TakeDamage, Heal and GainMana change health and mana, which other code reads
 * through CurrentHealth and CurrentMana.
 */
using DarkTonic.MasterAudio;
using Pathfinding;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

//This is only called on the player and will allow spells to be set to multiple input methods.
//This will allow ui to be set for these spells.
[RequireComponent(typeof(Character))]
public class Player : MachineOperator<Player>
{
    #region Fields
    [SerializeField] private Transform shadow;
    /// <summary>
    /// Gates normal and arch casting in Update, together with the teleport, continuation-spell and
    /// UI cast-delay checks.
    /// </summary>
    [SerializeField] internal bool canCast = true;
    [SerializeField]
    internal Interactable ShopKeeper;
    [SerializeField] private PlayerUI playerUIPrefab;

    [SerializeField] private GameObject playerTelporterIn;

    [SerializeField] private GameObject playerteleporterOut;

    /// <summary>
    /// Seconds left until the next mana tick; Start copies the inspector value into manaRegMaxTime,
    /// and each tick restarts the countdown from that copy.
    /// </summary>
    [SerializeField] private float manaRegTime;
    /// <summary>
    /// Mana added per regeneration tick, capped at the current max mana.
    /// </summary>
    [SerializeField] private int manaRegTick;

    [SerializeField] private MachineMarker targetMachine;

    [SerializeField] private GameObject playerDashReference;
    [SerializeField] private float availableDistance;
    [SerializeField] private List<Transform> childrenTargetPoints;

    [SerializeField] private Material teleportMaterial;
    [SerializeField] private Material normalMaterial;
    [SerializeField] private Material damageMaterial;

    /// <summary>
    /// Static, so the instantiated UI is held by the class and reused by later Player instances
    /// instead of being instantiated again while the reference is still non-null.
    /// </summary>
    private static PlayerUI playerUI;
    private static bool cheatInvincible;

    /// <summary>
    /// Input priority token; Awake sets it to this object's instance ID and hands it to
    /// PlayerActions as both the current and the old priority, and input queries here pass the
    /// current priority.
    /// </summary>
    [NonSerialized]
    internal int Priority;

    private Animator animator;

    private CastingAllowance allowence;

    private Character character;

    private SpriteRenderer spriteRenderer;

    private Rigidbody2D rBody;

    internal Vector2 LastAim;

    [SerializeField] private int enemiesKilled;
    /// <summary>
    /// Full length of the mana regeneration interval, copied from manaRegTime in Start.
    /// </summary>
    private float manaRegMaxTime;
    /// <summary>
    /// Index into positionOfSpell for the current selection; left/right rotation moves it with
    /// wrap-around, and direct slot keys set it with IndexOf.
    /// </summary>
    internal int spellIteration;
    private bool ableToCast = true;
    /// <summary>
    /// Delay after a teleport finishes before the rigidbody is unfrozen and movement, pausing and
    /// dashing are re-enabled; it counts down only once, guarded by waitForPlayerMovement.
    /// </summary>
    private float waitTime = 0.3f;
    private bool waitForPlayerMovement = true;
    private GameObject archSpellCD;
    /// <summary>
    /// Slot the player is aiming to cast: 0 to 3 are spell bar slots and 4 is the arch spell.
    /// </summary>
    int selectedSpell;

    int currentHealth;
    int currentMana;

    /// <summary>
    /// The arch spell becomes usable once 20 kills have been counted; RestrictArchspell resets the
    /// count to lock it again.
    /// </summary>
    private bool canUseArchspell
    {
        get
        {
            return EnemiesKilled >= 20;
        }
    }

    public GameObject ArchSpellCD
    {
        get { return archSpellCD; }
        set { archSpellCD = value; }
    }

    public int EnemiesKilled
    {
        get
        {
            return enemiesKilled;
        }
        set
        {
            // The reordering runs only when exactly 20 is assigned, so counting up one kill at a
            // time triggers it once, while a single assignment that jumps past 20 skips it.
            if (value == 20)
            {
                if (SpellbarManager.Instance.SpellBar.HasArchSpell)
                {
                    Destroy(ArchSpellCD);
                    positionOfSpell.Clear();
                    // Inserting 4 at index 2 shifts slots 2 and 3 one place right, so a cursor at
                    // index 2 or higher moves with them: a cursor at 2 (slot 2) becomes 3, which
                    // again holds slot 2.
                    if (spellIteration >= 2)
                    {
                        spellIteration += 1;
                    }

                    positionOfSpell = new List<int>() { 0, 1, 4, 2, 3 }; //different iteration 0 is first slot, 4 is Archspell
                }
            }

            enemiesKilled = value;
        }
    }

    public bool ContinuationSpellActive { get; set; }

    float currentDashTime;

    public float InvincibleTimer
    {
        get
        {
            return invincibleTimer;
        }
        set
        {
            invincibleTimer = value;
        }
    }

    public List<Transform> ChildrenTargetPoints
    {
        get
        {
            return childrenTargetPoints;
        }
    }

    public bool CanDash { get; set; }

    public FacingDirection FacingDirection { get; set; }

    public CastingAllowance Allowence
    {
        get
        {
            return allowence;
        }
    }

    public float DashCooldown { get; set; }

    /// <summary>
    /// Remaining cooldown for each slot and the value it started from, sized to the active spell
    /// count; GetCooldownTimer divides the two to get a fill ratio.
    /// </summary>
    float[] cooldownTimers;
    float[] cooldownTimersMax;
    bool notEnoughResourceCheck;
    float notEnoughResourceTime;
    float alpha;

    public float[] CoolDownTimers
    {
        get
        {
            return cooldownTimers;
        }
    }

    public float ImmobileTimer { get; set; }

    /// <summary>
    /// Blink interval while invincible; it is also passed to CameraShake as both arguments when
    /// damage lands.
    /// </summary>
    const float BLINK_TIME = .1f;
    float invincibleTimer;
    float blinkTimer;

    /// <summary>
    /// Seconds of invulnerability granted after a hit that does not kill.
    /// </summary>
    const float INVINCIBLE_TIME = 1;
    /// <summary>
    /// Analog threshold that the dash and cast trigger values must exceed to count as pressed.
    /// </summary>
    const float TRIGGER_REACT_VALUE = 0.2f;

    public bool Teleporting
    {
        get { return teleporting; }
    }

    /// <summary>
    /// teleportTimer counts down the lobby landing sequence started in Start, and teleporting stays
    /// true until that countdown reaches zero.
    /// </summary>
    float teleportTimer;
    bool teleporting;
    /// <summary>
    /// Arena entry: seconds before the player switches from the immobile state to PlayerAuto, armed
    /// by movedtoMid so that the switch happens once.
    /// </summary>
    float movetoMidTime;
    bool movedtoMid;

    public float TeleportTimer { get; set; }

    public GameObject PlayerTeleporterOut
    {
        get { return playerteleporterOut; }
    }

    public Rigidbody2D RBody
    {
        get
        {
            return rBody;
        }
    }

    public PlayerUI PlayerUI
    {
        get
        {
            return playerUI;
        }
    }

    public Animator Animator
    {
        get
        {
            return animator;
        }
    }

    public Character Character
    {
        get
        {
            return character;
        }
    }

    /// <summary>
    /// Minimum cooldown that every spell slot is raised to when a dash starts.
    /// </summary>
    const float DASH_SPELL_COOLDOWN = .8f;

    #endregion

    public const float DASH_SPEED = 60;
    public const float DASH_ACCEL = 700;
    /// <summary>
    /// Divisor for DashCooldownPct.
    /// </summary>
    public const float DASH_COOLDOWN = 3;

    public const float MOVE_SPEED = 12;
    public const float MOVE_ACCEL = 60;

    public const float MAX_DASH_TIME = 0.3f;
    /// <summary>
    /// Dead zone for the aim stick: LastAim updates only when an axis is at least this far from
    /// zero.
    /// </summary>
    public const float ANALOG_REACTION = 0.45f;

    #region Properties

    internal bool canMove;

    public int SelectedSpell
    {
        get { return selectedSpell; }
    }

    public int CurrentMana
    {
        get { return currentMana; }
        set { currentMana = value; }
    }

    public int CurrentHealth
    {
        get { return currentHealth; }
        set { currentHealth = value; }
    }

    /// <summary>
    /// True while the post-hit timer is positive; TakeDamage ignores hits in that window, unless a
    /// shield absorbs them first.
    /// </summary>
    public bool Invincible
    {
        get
        {
            return invincibleTimer > 0;
        }
    }

    public SpriteRenderer SpriteRenderer
    {
        get
        {
            return spriteRenderer;
        }
    }

    public GameObject PlayerDashReference
    {
        get
        {
            return playerDashReference;
        }
    }

    public bool Dashing { get; set; }

    public EventHandler<CustomEventArgs> OnCollision { get; set; }

    /// <summary>
    /// Fraction of the dash cooldown left; for example, DashCooldown 1.5 gives 1.5 / 3 = 0.5. It
    /// can dip slightly below zero because the countdown stops only after passing zero.
    /// </summary>
    public float DashCooldownPct
    {
        get
        {
            return DashCooldown / DASH_COOLDOWN;
        }
    }

    [SerializeField] private SpriteRenderer projIndicatorPrefab;
    internal SpriteRenderer ProjIndicator;
    /// <summary>
    /// Optional hook checked first in TakeDamage for hits that have a known attacker; returning
    /// true cancels the hit.
    /// </summary>
    internal Func<Enemy, int, bool> EyeForAnEye;

    /// <summary>
    /// Rotation order of slot indices used by the left/right spell choice input; Start and
    /// UpdateCooldownTimers fill it with 0..n-1, and the EnemiesKilled setter replaces it with an
    /// order that contains 4 for the arch spell.
    /// </summary>
    internal List<int> positionOfSpell = new List<int>();
    /// <summary>
    /// Optional hook called after TakeDamage reduces health, with the damage as a float and a
    /// one-element element array; its return value is not used here.
    /// </summary>
    internal Func<float, SpellElement[], SpellType, bool, bool> OnDamageTaken;
    internal Action<bool> OnRotationOfSpellChoice;
    public Action OnDeath;
    /// <summary>
    /// Shield object reused when a shielded hit is absorbed; IsShielded marks that one hit can
    /// still be absorbed.
    /// </summary>
    internal FadeOut Shield;
    internal bool IsShielded;
    internal bool Poisoned;

    #endregion Properties

    #region MonoBehaviour

    private void Awake()
    {
        // Snaps the camera onto the player's x and y while keeping the camera's own depth.
        UnitySingleton<CameraManager>.Instance.transform.position
        = new Vector3(transform.position.x, transform.position.y, UnitySingleton<CameraManager>.Instance.transform.position.z);

        enemiesKilled = 0;
        // The state machine is initialised from the serialized targetMachine here, before Start
        // requests any state.
        Init(targetMachine);

        CanDash = true;
        // The instance ID makes the priority unique to this player object.
        Priority = GetInstanceID();
        PlayerActions.Instance.CurrentPriority = Priority;
        PlayerActions.Instance.OldPriority = Priority;
    }

    // Use this for initialization
    void Start()
    {
        // Max mana and health come from PlayerInfo, so the player starts each scene full.
        manaRegMaxTime = manaRegTime;

        currentMana = PlayerInfo.Instance.CurrentMaxMana;
        currentHealth = PlayerInfo.Instance.CurrentMaxHealth;

        rBody = GetComponent<Rigidbody2D>();
        character = GetComponent<Character>();

        // The UI prefab is instantiated only when the static reference is empty.
        if (playerUI == null)
        {
            playerUI = Instantiate(playerUIPrefab);
        }

        playerUI.dashCooldown.gameObject.SetActive(true);
        PlayerUI.MenuButton.gameObject.SetActive(true);

        // A scene that starts while paused is unpaused here.
        if (UnitySingleton<GameManager>.Instance.Paused)
        {
            UnitySingleton<GameManager>.Instance.TogglePause();
        }

        for (int i = 0; i < playerUI.spellBarItems.Count; i++)
        {
            playerUI.spellBarItems[i].selectedHighlightImage.gameObject.SetActive(true);
        }

        playerUI.Init(this);

        currentDashTime = 0;
        DashCooldown = 0;
        UnitySingleton<GameManager>.Instance.CanPause = true;

        // One cooldown entry and one max entry per active spell; UpdateCooldownTimers reallocates
        // both arrays when the spell bar changes.
        cooldownTimers = new float[SpellbarManager.Instance.SpellBar.ActiveSpells.Count];
        cooldownTimersMax = new float[SpellbarManager.Instance.SpellBar.ActiveSpells.Count];

        animator = gameObject.GetComponent<Animator>();
        spriteRenderer = gameObject.GetComponent<SpriteRenderer>();

        // GetSceneAt(1) is the second loaded scene, and its name selects the entry behaviour here
        // and in Update.
        if (SceneManager.GetSceneAt(1).name == "Arena")
        {
            movetoMidTime = 2;
            movedtoMid = true;
            transform.position = new Vector3(0, -9.5f, -0.01f);
            // An infinite immobile timer holds the player in PlayerImmobile until Update's arena
            // countdown of movetoMidTime (2 seconds) sets it to 0 and switches to PlayerAuto.
            ImmobileTimer = float.PositiveInfinity;
            MachineInstance.ChangeState(PlayerImmobile.Instance, this);
            UnitySingleton<GameManager>.Instance.RewardPanelClosed = false;
            // Rescans the A* grid graph for the arena layout.
            GridGraph gg = AstarPath.active.data.gridGraph;
            AstarPath.active.Scan(gg);
        }

        // Lobby arrival by teleport: the sprite is hidden with alpha 0, the animator and position
        // are frozen, and teleportTimer (3 seconds) drives the landing in Update.
        if (SceneManager.GetSceneAt(1).name == "Lobby" && !UnitySingleton<GameManager>.Instance.SideRoom)
        {
            UnitySingleton<GameManager>.Instance.IsQuitting = false;
            teleportTimer = 3;
            spriteRenderer.color = new Color(255, 255, 255, 0);
            animator.enabled = false;
            rBody.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
            teleporting = true;
            MasterAudio.StopBus("SFX");
            MasterAudio.PlaySound("Teleport_Landing_1");
        }

        // Return from a side room: when the saved position has a negative x, the player is placed
        // at the saved x and 0.3 units below the saved y, and the camera is centred on the saved
        // point.
        if (UnitySingleton<GameManager>.Instance.SideRoom)
        {
            if (SceneManager.GetSceneAt(1).name == "Lobby")
            {
                if (UnitySingleton<GameManager>.Instance.OldPlayerTransform.x < 0)
                {
                    transform.position = new Vector2(UnitySingleton<GameManager>.Instance.OldPlayerTransform.x,
                UnitySingleton<GameManager>.Instance.OldPlayerTransform.y - MAX_DASH_TIME);
                    UnitySingleton<CameraManager>.Instance.Cam.transform.position = new Vector3(
                        UnitySingleton<GameManager>.Instance.OldPlayerTransform.x,
                        UnitySingleton<GameManager>.Instance.OldPlayerTransform.y,
                        UnitySingleton<CameraManager>.Instance.transform.position.z);
                    animator.SetFloat("Horizontal", 0f);
                    animator.SetFloat("Vertical", 0f);
                    animator.Play("IdleFront");
                }
            }
        }

        // These rooms start the player facing away from the camera.
        if (SceneManager.GetSceneAt(1).name == "Library" || SceneManager.GetSceneAt(1).name == "SickFriend" || SceneManager.GetSceneAt(1).name == "ShopRoom"
            || SceneManager.GetSceneAt(1).name == "RewardRoom")
        {
            animator.Play("IdleBack");
        }

        // Every slot starts with one second of cooldown, which counts down in Update only while
        // EnabledDialouge is set.
        for (int i = 0; i < cooldownTimers.Length; i++)
        {
            cooldownTimers[i] = 1;
        }

        // Cleared after use so that the next scene load is not treated as a side-room return.
        UnitySingleton<GameManager>.Instance.SideRoom = false;

        for (int i = 0; i < SpellbarManager.Instance.SpellBar.SpellbarCount; i++)
        {
            positionOfSpell.Add(i);
        }

        // The kill count is reset before RestrictArchspell, which resets it again and shows the
        // arch cooldown overlay when an arch spell is equipped; assigning 0 never triggers the
        // setter's reorder.
        EnemiesKilled = 0;
        RestrictArchspell();
        PlayerInfo.Instance.ComsumedHealthPot = false;
        PlayerInfo.Instance.ComsumedManaPot = false;
    }

    #endregion MonoBehaviour

    /// <summary>
    /// Zeroes direction, speed and acceleration and applies them through Character.Movement, then
    /// clears the rigidbody velocity and the animator's movement floats so the idle blend plays.
    /// character is set in Start, so a call made before Start does nothing.
    /// </summary>
    public void Stop()
    {
        if (character)
        {
            Character.MoveDirection = Vector2.zero;
            Character.MoveSpeed = 0;
            Character.MoveAccel = 0;
            Character.Movement();

            RBody.velocity = Vector2.zero;

            animator.SetFloat("Horizontal", 0);
            animator.SetFloat("Vertical", 0);
        }
    }

    /// <summary>
    /// Locks the arch spell behind the kill requirement again, but only when the spell bar has an
    /// arch spell.
    /// </summary>
    public void RestrictArchspell()
    {
        if (SpellbarManager.Instance.SpellBar.HasArchSpell)
        {
            EnemiesKilled = 0;
            playerUI.SetArchSpellCooldown();
        }
    }

    // Update is called once per frame
    void Update()
    {
        // Controller rumble decays by real time, so a 0.25 intensity from TakeDamage fades to zero
        // in 0.25 seconds even while the game is paused, because this part runs before the pause
        // return.
        if (responseIntensity > 0)
        {
            responseIntensity -= Time.unscaledDeltaTime;
            if (responseIntensity < 0)
                responseIntensity = 0;
            if (PlayerActions.Instance.Device != null)
            {
                PlayerActions.Instance.Device.Vibrate(responseIntensity);
            }
        }

        // Pause toggling is allowed only when not teleporting, pausing is enabled and the spell
        // bar is fully shown; MenuReturn unpauses only while paused, ToggleMenu toggles either
        // way, and both wait for the UI escape delay.
        if (!teleporting && UnitySingleton<GameManager>.Instance.CanPause && playerUI.SpellbarGroup.alpha == 1)
        {
            if (shadow != null)
            {
                shadow.gameObject.SetActive(true);
            }
            if (UnitySingleton<GameManager>.Instance.Paused
               && PlayerActions.Instance.InputDown(ControlActions.MenuReturn, PlayerActions.Instance.CurrentPriority, lift: 0.01f)
               && UnitySingleton<UIManager>.Instance.EscapeDelay <= 0)
            {
                UnitySingleton<GameManager>.Instance.TogglePause();
            }
            else if (PlayerActions.Instance.InputDown(ControlActions.ToggleMenu, PlayerActions.Instance.CurrentPriority, lift: 0.01f) && UnitySingleton<UIManager>.Instance.EscapeDelay <= 0)
            {
                UnitySingleton<GameManager>.Instance.TogglePause();
            }
        }

        // The Save input is polled every frame, even while paused; its return value is not used
        // here.
        PlayerActions.Instance.InputDown(ControlActions.Save, PlayerActions.Instance.CurrentPriority, false, lift: 0.01f);

        // Everything below is skipped while paused.
        if (UnitySingleton<GameManager>.Instance.Paused)
        {
            return;
        }

        // Arena entry countdown: once movetoMidTime reaches zero, the immobile hold ends and
        // PlayerAuto takes over, and movedtoMid is cleared so this happens once.
        if (SceneManager.GetSceneAt(1).name == "Arena")
        {
            if (movetoMidTime <= 0 && movedtoMid)
            {
                movedtoMid = false;
                ImmobileTimer = 0;
                MachineInstance.ChangeState(PlayerAuto.Instance, this);
            }

            movetoMidTime -= Time.deltaTime;
        }

        if (!notEnoughResourceCheck && notEnoughResourceTime <= 0)
        {
            notEnoughResourceCheck = true;
        }

        // Landing finished: restores the normal material and full visibility and re-shows
        // whichever cursor indicator exists, checking the projectile indicator first.
        if (teleportTimer <= 0 && teleporting)
        {
            spriteRenderer.material = normalMaterial;
            spriteRenderer.color = new Color(255, 255, 255, 255);
            teleporting = false;
            MasterAudio.StopAllOfSound("Teleport_Landing_1");

            if(GameManager.Cursor.CursorProjSim != null)
            {
                GameManager.Cursor.CursorProjSim.gameObject.SetActive(true);
            }
            else if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(true);
            }
        }

        // After teleporting ends, waits waitTime (0.3 s) before it releases the position freeze,
        // shows the spell bar and re-enables movement, pausing and dashing.
        if (!teleporting && waitForPlayerMovement)
        {
            waitTime -= Time.deltaTime;

            if (waitTime <= 0)
            {
                rBody.constraints = RigidbodyConstraints2D.FreezeRotation;

                if (playerUI.SpellbarGroup.alpha != 1)
                {
                    playerUI.SpellbarGroup.alpha = 1;
                }
                waitForPlayerMovement = false;
                UnitySingleton<GameManager>.Instance.AllowMovement = true;
                UnitySingleton<GameManager>.Instance.CanPause = true;
                CanDash = true;
            }
        }

        for (int i = 0; i < notEnoughResourceTime; i++)
        {
            notEnoughResourceTime -= Time.deltaTime;
        }

        // While the lobby landing runs, movement, pausing and dashing stay off and the cursor
        // indicator is made transparent.
        if (SceneManager.GetSceneAt(1).name == "Lobby" && teleporting)//falling
        {
            UnitySingleton<GameManager>.Instance.AllowMovement = false;
            UnitySingleton<GameManager>.Instance.CanPause = false;
            CanDash = false;

            if(GameManager.Cursor.CursorProjSim != null)
            {
                SpriteRenderer renderer = GameManager.Cursor.CursorProjSim.GetComponent<SpriteRenderer>();
                Color color = renderer.color;
                color.a = 0f;
                renderer.color = color;
            }
            else if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                SpriteRenderer renderer = GameManager.Cursor.CursorStrikeTrapSim.GetComponent<SpriteRenderer>();
                Color color = renderer.color;
                color.a = 0f;
                renderer.color = color;
            }

            // During the last 0.9 seconds, the teleport-in effect is spawned as a child while the
            // player has exactly two children, and the animator is re-enabled in the front idle
            // pose; the spell bar stays hidden throughout.
            for (int i = 0; i < teleportTimer; i++)
            {
                if (teleportTimer <= .9f)
                {
                    if (transform.childCount == 2)
                    {
                        Instantiate(playerTelporterIn, new Vector3(GameManager.Player.transform.position.x + -0.01f,
                            GameManager.Player.transform.position.y + 0.06f, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
                    }
                    animator.enabled = true;
                    animator.SetFloat("Horizontal", 0f);
                    animator.SetFloat("Vertical", 0f);
                    animator.Play("IdleFront");
                }

                teleportTimer -= Time.deltaTime;

                if (playerUI.SpellbarGroup.alpha != 0)
                {
                    playerUI.SpellbarGroup.alpha = 0;
                }
            }
        }

        // The timers, regeneration, casting, selection and potions below run only while
        // UIManager's EnabledDialouge flag is set.
        if (UnitySingleton<UIManager>.Instance.EnabledDialouge)
        {
            #region Mana Regeneration
            // A tick adds manaRegTick, clamps the result to max mana, refreshes the mana bar and
            // restarts the countdown; regeneration stops entirely while mana is full.
            if (currentMana < PlayerInfo.Instance.CurrentMaxMana && manaRegTime <= 0)
            {
                //Add your mana regen value.
                currentMana += manaRegTick;

                if (currentMana > PlayerInfo.Instance.CurrentMaxMana)
                {
                    currentMana = PlayerInfo.Instance.CurrentMaxMana;
                }
                PlayerUI.UpdateManaBar();
                manaRegTime = manaRegMaxTime;
            }
            else if (currentMana < PlayerInfo.Instance.CurrentMaxMana && manaRegTime > 0)
            {
                // The loop runs once per whole unit of manaRegMaxTime, rounded up, so with
                // manaRegMaxTime 2.5 the countdown drops by three frame times per frame.
                for (int i = 0; i < manaRegMaxTime; i++)
                {
                    manaRegTime -= Time.deltaTime;
                }
            }
            #endregion

            // Reward room: fades the sprite by lowering the shared RewardAlpha, clamped to 0..1,
            // while counting down RewardTeleporterTimer.
            if (SceneManager.GetSceneAt(1).name == "RewardRoom")
            {
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.RewardTeleporterTimer; i++)
                {
                    UnitySingleton<GameManager>.Instance.RewardAlpha -= BLINK_TIME * Time.deltaTime;
                    UnitySingleton<GameManager>.Instance.RewardAlpha = Mathf.Clamp01(UnitySingleton<GameManager>.Instance.RewardAlpha);
                    spriteRenderer.color = new Color(255, 255, 255, UnitySingleton<GameManager>.Instance.RewardAlpha);

                    UnitySingleton<GameManager>.Instance.RewardTeleporterTimer -= Time.deltaTime;
                }
            }

            // Slot cooldowns tick down only while positive, so they stop at or just below zero,
            // which CastSpell treats as ready.
            for (int i = 0; i < cooldownTimers.Length; i++)
            {
                if (cooldownTimers[i] > 0)
                {
                    cooldownTimers[i] -= Time.deltaTime;
                }
            }

            // While invincible, the material is reset to normal each time blinkTimer runs out, and
            // the normal material is restored once invincibility ends.
            if (invincibleTimer > 0)
            {
                blinkTimer -= Time.deltaTime;

                if (blinkTimer <= 0)
                {
                    spriteRenderer.material = normalMaterial;
                    blinkTimer += BLINK_TIME;

                }

                invincibleTimer -= Time.deltaTime;
                if (invincibleTimer <= 0)
                {
                    spriteRenderer.material = normalMaterial;
                }
            }

            // Input-driven actions run only when the game is unpaused and the player is on the
            // GameManager's player layer.
            if (!UnitySingleton<GameManager>.Instance.Paused && gameObject.layer == UnitySingleton<GameManager>.Instance.PlayerLayer)
            {
                // DASHING
                if (CanDash && (PlayerActions.Instance.Dash.Value > TRIGGER_REACT_VALUE) && DashCooldown <= 0 && !teleporting) // NOTE: trigger vs. left stick
                {
                    // Starting a dash raises every slot cooldown below 0.8 to exactly 0.8 and
                    // records that as its max, so a slot with 0.2 left becomes 0.8 while a slot
                    // with 2.0 left keeps its value; the UI is then told to show the same value on
                    // all slots. DashCooldown counts down only on frames when no dash starts.
                    MachineInstance.ChangeState(PlayerDash.Instance, this);
                    for (int i = 0; i < cooldownTimers.Length; i++)
                    {
                        if (cooldownTimers[i] < DASH_SPELL_COOLDOWN)
                        {
                            cooldownTimers[i] = cooldownTimersMax[i] = DASH_SPELL_COOLDOWN;
                        }
                    }

                    SetCooldownOnAllSpells(DASH_SPELL_COOLDOWN);
                }
                else if (DashCooldown >= 0)
                {
                    DashCooldown -= Time.deltaTime;
                }

                // SPELL CASTING
                if (selectedSpell <= 3)
                {
                    // The channeling or arch-cast state is told which spell the current selection
                    // refers to before any cast request is made.
                    PlayerChanneling.Instance.SpellToCast = SpellbarManager.Instance.GetSpellbarSpell(selectedSpell);
                }
                else if (selectedSpell == 4)
                {
                    PlayerArchCast.Instance.ArchSpellToCast = SpellbarManager.Instance.SpellBar.ActiveArchSpell;
                }

                // Casting needs canCast, no teleport, no continuation spell, the EnabledDialouge
                // flag and a negative UI cast delay.
                if (canCast && !teleporting && !ContinuationSpellActive && UnitySingleton<UIManager>.Instance.EnabledDialouge && UnitySingleton<UIManager>.Instance.CastDelay < 0)
                {
                    // With slot 4 selected, the cast trigger fires the arch spell only if enemies
                    // exist and the first one has left its spawning state; selection then returns
                    // to slot 0, and positionOfSpell drops slot 4.
                    if (PlayerActions.Instance.CastSpell.Value > TRIGGER_REACT_VALUE && selectedSpell == 4 && UnitySingleton<GameManager>.Instance.EnemiesInArena.Count > 0 && UnitySingleton<GameManager>.Instance.EnemiesInArena[0].ActiveState != EnemySpawning.Instance)
                    {
                        MasterAudio.PlaySound("Crowd_Applause");
                        selectedSpell = 0;
                        spellIteration = 0;
                        positionOfSpell.Clear();
                        for (int i = 0; i < SpellbarManager.Instance.SpellBar.SpellbarCount; i++)
                        {
                            positionOfSpell.Add(i);
                        }
                        MachineInstance.ChangeState(PlayerArchCast.Instance, this);
                    }
                    // Because the arch branch sets selectedSpell to 0, this regular check also
                    // runs for slot 0 in the same frame.
                    if(selectedSpell < 4)
                    {
                        // The spell's resource type decides whether mana or health is compared
                        // against its cost.
                        if (SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(selectedSpell).Spell.ResourceType == ResourceType.Mana)
                        {
                            CastSpell(currentMana);
                        }
                        else
                        {
                            CastSpell(currentHealth);
                        }
                    }
                }

                //Casting can't be done when channeling.
                if (!PlayerChanneling.Instance.IsActive)
                {
                    // Left and right rotate through positionOfSpell with wrap-around: with order
                    // {0,1,4,2,3} and cursor 0, left gives cursor 4 and slot 3, and right from
                    // cursor 4 gives cursor 0 and slot 0.
                    if (PlayerActions.Instance.InputDown(ControlActions.SpellChoiceLeft, PlayerActions.Instance.CurrentPriority, lift: 0.01f))
                    {
                        if (OnRotationOfSpellChoice != null)
                        {
                            OnRotationOfSpellChoice(false);
                        }

                        spellIteration -= 1;

                        if (spellIteration < 0)
                        {
                            spellIteration = positionOfSpell.Count - 1;
                        }
                        selectedSpell = positionOfSpell[spellIteration];
                    }
                    if (PlayerActions.Instance.InputDown(ControlActions.SpellChoiceRight, PlayerActions.Instance.CurrentPriority, lift: 0.01f))
                    {
                        if (OnRotationOfSpellChoice != null)
                        {
                            OnRotationOfSpellChoice(false);
                        }

                        spellIteration += 1;

                        if (spellIteration >= positionOfSpell.Count)
                        {
                            spellIteration = 0;
                        }
                        selectedSpell = positionOfSpell[spellIteration];
                    }

                    // Gamepad players get an aiming indicator that matches the selected spell.
                    if (PlayerActions.Instance.InputCameFromGamePad)
                    {
                        CheckIfIndicationNeeded();
                    }

                    // When all four slot inputs report down in one frame, queried with the third
                    // argument false, the rotation callback is invoked with false.
                    if(OnRotationOfSpellChoice != null && PlayerActions.Instance.InputDown(ControlActions.SpellOne, PlayerActions.Instance.CurrentPriority, false, lift: 0.01f)
                        && PlayerActions.Instance.InputDown(ControlActions.SpellTwo, PlayerActions.Instance.CurrentPriority, false, lift: 0.01f)
                        && PlayerActions.Instance.InputDown(ControlActions.SpellThree, PlayerActions.Instance.CurrentPriority, false, lift: 0.01f)
                        && PlayerActions.Instance.InputDown(ControlActions.SpellFour, PlayerActions.Instance.CurrentPriority, false, lift: 0.01f))
                    {
                        OnRotationOfSpellChoice(false);
                    }

                    // Direct slot keys select a slot only if the spell bar has that many slots,
                    // and they resync the rotation cursor with IndexOf.
                    if (PlayerActions.Instance.InputDown(ControlActions.SpellOne, PlayerActions.Instance.CurrentPriority, lift: 0.01f) && SpellbarManager.Instance.SpellBar.SpellbarCount > 0)
                    {
                        selectedSpell = 0;

                        spellIteration = positionOfSpell.IndexOf(selectedSpell);
                    }

                    if (PlayerActions.Instance.InputDown(ControlActions.SpellTwo, PlayerActions.Instance.CurrentPriority, lift: 0.01f) && SpellbarManager.Instance.SpellBar.SpellbarCount > 1)
                    {
                        selectedSpell = 1;

                        spellIteration = positionOfSpell.IndexOf(selectedSpell);
                    }

                    if (PlayerActions.Instance.InputDown(ControlActions.SpellThree, PlayerActions.Instance.CurrentPriority, lift: 0.01f) && SpellbarManager.Instance.SpellBar.SpellbarCount > 2)
                    {
                        selectedSpell = 2;

                        spellIteration = positionOfSpell.IndexOf(selectedSpell);
                    }

                    if (PlayerActions.Instance.InputDown(ControlActions.SpellFour, PlayerActions.Instance.CurrentPriority, lift: 0.01f) && SpellbarManager.Instance.SpellBar.SpellbarCount > 3)
                    {
                        selectedSpell = 3;

                        spellIteration = positionOfSpell.IndexOf(selectedSpell);
                    }

                    // The dedicated arch input needs the same cast conditions, plus at least 20
                    // kills and a non-spawning first enemy; it casts only when an arch spell is
                    // equipped and then resets the selection the same way as the trigger path.
                    if (PlayerActions.Instance.InputDown(ControlActions.ArchSpell, PlayerActions.Instance.CurrentPriority, lift: 0.01f) && canCast && !teleporting && canUseArchspell && !ContinuationSpellActive && UnitySingleton<UIManager>.Instance.EnabledDialouge && UnitySingleton<UIManager>.Instance.CastDelay < 0 && UnitySingleton<GameManager>.Instance.EnemiesInArena.Count > 0 && UnitySingleton<GameManager>.Instance.EnemiesInArena[0].ActiveState != EnemySpawning.Instance)
                    {
                        PlayerArchCast.Instance.ArchSpellToCast = SpellbarManager.Instance.SpellBar.ActiveArchSpell;
                        if (PlayerArchCast.Instance.ArchSpellToCast != null)
                        {
                            MasterAudio.PlaySound("Crowd_Applause");
                            selectedSpell = 0;
                            spellIteration = 0;
                            positionOfSpell.Clear();
                            for (int i = 0; i < SpellbarManager.Instance.SpellBar.SpellbarCount; i++)
                            {
                                positionOfSpell.Add(i);
                            }
                            MachineInstance.ChangeState(PlayerArchCast.Instance, this);
                        }
                    }
                }

                // Potions are used only while alive, when at least one is available and the
                // matching stat is below max, so pressing at full health uses no potion.
                if (ActiveState != PlayerDead.Instance)
                {
                    if (PlayerActions.Instance.InputDown(ControlActions.ConsumeHealthPot, PlayerActions.Instance.CurrentPriority, lift: 0.01f))
                    {
                        if (PlayerInfo.Instance.CurrentAmountOfHealthPots > 0 && currentHealth < PlayerInfo.Instance.CurrentMaxHealth)
                        {
                            PlayerInfo.Instance.ConsumeHealthPot();
                        }
                    }

                    if (PlayerActions.Instance.InputDown(ControlActions.ConsumeManaPot, PlayerActions.Instance.CurrentPriority, lift: 0.01f))
                    {
                        if (PlayerInfo.Instance.CurrentAmountOfManaPots > 0 && currentMana < PlayerInfo.Instance.CurrentMaxMana)
                        {
                            PlayerInfo.Instance.ConsumeManaPot();
                        }
                    }
                }
            }

            // LastAim updates only past the dead zone on either axis, so releasing the stick keeps
            // the last direction; (0.3, 0.2) is ignored and (0.5, 0.1) is kept.
            if (PlayerActions.Instance.Aim.X >= ANALOG_REACTION || PlayerActions.Instance.Aim.X <= -ANALOG_REACTION ||
                PlayerActions.Instance.Aim.Y >= ANALOG_REACTION || PlayerActions.Instance.Aim.Y <= -ANALOG_REACTION)
            {
                LastAim = PlayerActions.Instance.Aim;
            }

            // PlayerDefault is requested every frame after any dash, channeling or arch-cast
            // request above, and then the machine runs its active states.
            MachineInstance.ChangeState(PlayerDefault.Instance, this);
            MachineInstance.ExecuteActiveStates(this);
        }

    }

    /// <summary>
    /// Enters channeling when the cast trigger is held, the selected slot's cooldown is at or below
    /// zero and its cost fits the given resource; with mana 8, a spell that costs 10 does nothing.
    /// Update calls it only for slots 0 to 3.
    /// </summary>
    void CastSpell(int value)
    {
        if (PlayerActions.Instance.CastSpell.Value > TRIGGER_REACT_VALUE && cooldownTimers[selectedSpell] <= 0
            && SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(selectedSpell).Spell.ResourceCost <= value)
        {
            MachineInstance.ChangeState(PlayerChanneling.Instance, this);
        }
    }

    /// <summary>
    /// Keeps only the cursor indicator that fits the selected spell: none for FlameDash, the
    /// projectile indicator for projectiles, and the strike/trap indicator, placed on the player,
    /// for strikes and traps; both are removed for slot 4. Indicators come from UnityObjectPool and
    /// go back to it.
    /// </summary>
    void CheckIfIndicationNeeded()
    {
        if (PlayerActions.Instance.InputCameFromGamePad)
        {
            if (selectedSpell < 4)
            {
                if (SpellbarManager.Instance.SpellBar.ActiveSpells[selectedSpell].Spell.SpellPrefab.Spell == SpellEnum.FlameDash)
                {
                    if (GameManager.Cursor.CursorStrikeTrapSim != null)
                    {
                        UnityObjectPool.Despawn(GameManager.Cursor.CursorStrikeTrapSim);
                        GameManager.Cursor.CursorStrikeTrapSim = null;
                    }
                    if (GameManager.Cursor.CursorProjSim != null)
                    {
                        UnityObjectPool.Despawn(GameManager.Cursor.CursorProjSim);
                        GameManager.Cursor.CursorProjSim = null;
                    }
                }
                else if (SpellbarManager.Instance.SpellBar.ActiveSpells[selectedSpell].Spell.SpellPrefab.myType == SpellType.Projectile)
                {
                    if (GameManager.Cursor.CursorStrikeTrapSim != null)
                    {
                        UnityObjectPool.Despawn(GameManager.Cursor.CursorStrikeTrapSim);
                        GameManager.Cursor.CursorStrikeTrapSim = null;
                    }
                    if (GameManager.Cursor.CursorProjSim == null)
                    {
                        GameManager.Cursor.CursorProjSim = UnityObjectPool.Spawn(SpellbarManager.Instance.SpellBar.ActiveSpells[selectedSpell].Spell.CastingIndicator);
                    }
                }
                else if (SpellbarManager.Instance.SpellBar.ActiveSpells[selectedSpell].Spell.SpellPrefab.myType == SpellType.Strike ||
                    SpellbarManager.Instance.SpellBar.ActiveSpells[selectedSpell].Spell.SpellPrefab.myType == SpellType.Trap)
                {
                    if (GameManager.Cursor.CursorProjSim != null)
                    {
                        UnityObjectPool.Despawn(GameManager.Cursor.CursorProjSim);
                        GameManager.Cursor.CursorProjSim = null;
                    }
                    if (GameManager.Cursor.CursorStrikeTrapSim == null)
                    {
                        GameManager.Cursor.CursorStrikeTrapSim = UnityObjectPool.Spawn(SpellbarManager.Instance.SpellBar.ActiveSpells[selectedSpell].Spell.CastingIndicator);
                        if (GameManager.Cursor.CursorStrikeTrapSim != null)
                        {
                            GameManager.Cursor.CursorStrikeTrapSim.transform.position = transform.position;
                        }
                    }
                }
                else
                {
                    // For other spell types, only one indicator is despawned per call, the
                    // strike/trap one first; a leftover projectile indicator is removed on a later
                    // call.
                    if (GameManager.Cursor.CursorStrikeTrapSim != null)
                    {
                        UnityObjectPool.Despawn(GameManager.Cursor.CursorStrikeTrapSim);
                        GameManager.Cursor.CursorStrikeTrapSim = null;
                    }
                    else if (GameManager.Cursor.CursorProjSim != null)
                    {
                        UnityObjectPool.Despawn(GameManager.Cursor.CursorProjSim);
                        GameManager.Cursor.CursorProjSim = null;
                    }  
                }
            }
            else
            {
                if (GameManager.Cursor.CursorStrikeTrapSim != null)
                {
                    UnityObjectPool.Despawn(GameManager.Cursor.CursorStrikeTrapSim);
                    GameManager.Cursor.CursorStrikeTrapSim = null;
                }
                if (GameManager.Cursor.CursorProjSim != null)
                {
                    UnityObjectPool.Despawn(GameManager.Cursor.CursorProjSim);
                    GameManager.Cursor.CursorProjSim = null;
                }
            }
        }
    }

    /// <summary>
    /// Clears every slot cooldown and removes the UI overlays; the max values are kept, so
    /// GetCooldownTimer reports 0 for every slot afterwards.
    /// </summary>
    public void ZeroSetCds()
    {
        for (int i = 0; i < cooldownTimers.Length; i++)
        {
            cooldownTimers[i] = 0f;
        }
        playerUI.DestroyCooldowns();
    }

    /// <summary>
    /// Resizes the cooldown arrays to the current active spell count after a spell bar change.
    /// Timers start at 1 with max 0, so slots are blocked for a second while GetCooldownTimer still
    /// reports 0, and positionOfSpell is rebuilt in plain slot order without any arch entry.
    /// </summary>
    public void UpdateCooldownTimers()
    {
        cooldownTimers = new float[SpellbarManager.Instance.SpellBar.ActiveSpells.Count];
        cooldownTimersMax = new float[SpellbarManager.Instance.SpellBar.ActiveSpells.Count];

        for (int i = 0; i < cooldownTimers.Length; i++)
        {
            cooldownTimers[i] = 1;
        }
        positionOfSpell.Clear();
        for (int i = 0; i < SpellbarManager.Instance.SpellBar.ActiveSpells.Count; i++)
        {
            positionOfSpell.Add(i);
        }
    }

    #region Interactables
    /// <summary>
    /// Loads the rune shop additively only if no loaded scene already has that name, then disables
    /// the shop keeper component; on the early return the keeper stays enabled.
    /// </summary>
    public void OpenShop()
    {
        for (int i = 0; i < SceneManager.sceneCount; i++)
        {
            if (SceneManager.GetSceneAt(i).name == "RuneShop")
            {
                return;
            }
        }
        SceneManager.LoadScene("RuneShop", LoadSceneMode.Additive);
        ShopKeeper.enabled = false;
    }
    #endregion

    void SetCooldownOnAllSpells(float cooldownValue)
    {
        playerUI.SetAllSpellCooldown(cooldownValue);
    }

    /// <summary>
    /// Sets both the current and the max cooldown, so GetCooldownTimer starts at 1 and falls to 0,
    /// and shows the same value on the selected slot's UI.
    /// </summary>
    public void SetSelectedSpellCooldown(float cooldownValue)
    {
        cooldownTimers[selectedSpell] = cooldownTimersMax[selectedSpell] = cooldownValue;
        playerUI.SetSpellCooldown(selectedSpell, cooldownValue);
    }

    float responseIntensity;

    /// <summary>
    /// The checks run in order: death or cheat invincibility, the EyeForAnEye hook, dashing, a
    /// shield, then post-hit invincibility, and any of them cancels the hit. The shield is checked
    /// before invincibility, so a shield absorbs a hit and is used up even during the
    /// invulnerability window.
    /// </summary>
    public void TakeDamage(int points, Enemy attacker = null, bool setInvincible = true)
    {
        if (ActiveState == PlayerDead.Instance || cheatInvincible)
        {
            return;
        }

        if (EyeForAnEye != null && attacker != null && EyeForAnEye(attacker, points))
        {
            return;
        }

        if (Dashing)
        {
            return;
        }

        // The shield absorbs exactly one hit: it is marked as spent, made opaque, told to play its
        // hit animation and set to destroy itself after 1.5 seconds.
        if (IsShielded)
        {
            IsShielded = false;
            Shield.Timer = 1.5f;
            Shield.destroy = true;
            SpriteRenderer renderer = Shield.GetComponent<SpriteRenderer>();
            Color color = renderer.color;
            color.a = 1f;
            renderer.color = color;
            MasterAudio.PlaySound("Vivus_1");
            Shield.GetComponent<Animator>().SetBool("Target", true);
            Shield.enabled = true;
            return;
        }

        if (Invincible)
        {
            return;
        }

        currentHealth -= points;

        if (OnDamageTaken != null)
        {
            OnDamageTaken(points, new SpellElement[1], SpellType.Follower, false);
        }

        CameraShake.Shake(BLINK_TIME, BLINK_TIME);

        // Rumble is set only for gamepad input, and Update fades it out.
        if (PlayerActions.Instance.InputCameFromGamePad)
        {
            responseIntensity = 0.25f;
        }

        GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, "- " + points, PlayerCasting.Instance.Damage);

        // Health is clamped at 0, OnDeath runs before the dead state is entered, and from then on
        // TakeDamage returns at its first check.
        if (currentHealth <= 0)
        {
            currentHealth = 0;
            if (OnDeath != null)
            {
                OnDeath();
            }
            MachineInstance.ChangeState(PlayerDead.Instance, this);
        }
        else
        {
            // With setInvincible false, the caller can apply damage without opening the one-second
            // invulnerability window.
            if (setInvincible)
            {
                invincibleTimer = INVINCIBLE_TIME;
                spriteRenderer.material = damageMaterial;
            }
        }
    }

    #region Heal
    /// <summary>
    /// Adds health up to the max: at 90 of 100, healing 25 adds 10. Nothing happens at full health.
    /// </summary>
    public void Heal(int healPoints)
    {
        if (currentHealth < PlayerInfo.Instance.CurrentMaxHealth)
        {
            if (currentHealth + healPoints > PlayerInfo.Instance.CurrentMaxHealth)
            {
                healPoints = PlayerInfo.Instance.CurrentMaxHealth - currentHealth;
            }
            currentHealth += healPoints;
        }
    }
    #endregion

    #region Mana
    /// <summary>
    /// Clamps the same way as Heal, so at 45 of 50, gaining 20 adds 5; the mana bar is refreshed
    /// only when mana was below max.
    /// </summary>
    public void GainMana(int manaPoints)
    {
        if (currentMana < PlayerInfo.Instance.CurrentMaxMana)
        {
            if (currentMana + manaPoints > PlayerInfo.Instance.CurrentMaxMana)
            {
                manaPoints = PlayerInfo.Instance.CurrentMaxMana - currentMana;
            }
            currentMana += manaPoints;
            PlayerUI.UpdateManaBar();
        }
    }
    #endregion

    /// <summary>
    /// Fraction of a slot's cooldown that is left; for example, 0.4 of 0.8 gives 0.5. A zero max
    /// returns 0 instead of dividing by zero.
    /// </summary>
    public float GetCooldownTimer(int slot)
    {
        if (cooldownTimersMax[slot] == 0)
        {
            return 0;
        }

        return cooldownTimers[slot] / cooldownTimersMax[slot];
    }

    public void UpdateSpellbarUI()
    {
        playerUI.UpdateSpellbarUI();
    }

    public void UpdateUI()
    {
        playerUI.UpdateGoldUI();
    }

    /// <summary>
    /// Returns the transform's position with z dropped.
    /// </summary>
    public Vector2 CurrentPosition()
    {
        return transform.position;
    }
}
