using Pathfinding.RVO;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// All enemies use this core script. Enemy differences are 
/// based on different states, different stats and visual stuffs.
/// This is the most complex script of the game. Good luck!
/// </summary>
[RequireComponent(typeof(FadeIn))]
public class Enemy : MachineOperator<Enemy>, IPoolableUnityObject
{
    #region Variables
    /// <summary>
    /// Singleton reference to the master canvas that handles all
    /// healthbars. Could probahly solved by referencing arenahandler
    /// or gamemanager singletons.
    /// </summary>
    internal static Canvas HealthBarCanvas;

    /// <summary>
    /// Health component of this enemy.
    /// </summary>
    Health health;

    /// <summary>
    /// Every information about this enemy. 
    /// example: move speed, attack speed, elemental affinity, etc...
    /// </summary>
    public EnemyInfo MyInfo { get; private set; }

    /// <summary>
    /// Pathfinding reference for pathfinding states.
    /// </summary>
    AIPath aIPath;

    /// <summary>
    /// Animator of enemy.
    /// </summary>
    Animator animator;

    /// <summary>
    /// The healthbar most associated with this enemy.
    /// </summary>
    EnemyHealthBar healthBar;

    Character myCharacter;

    bool beenActive;

    [SerializeField]
    internal CameraFocus MyFocus;

    /// <summary>
    /// Pathfinding reference for pathfinding states.
    /// </summary>
    public AIPath AIPath { get { return aIPath; } }

    /// <summary>
    /// Animator of enemy.
    /// </summary>
    public Animator Anim { get { return animator; } }

    /// <summary>
    /// Rigidbody 2d reference.
    /// </summary>
    public Rigidbody2D RigidBody2D { get; private set; }

    /// <summary>
    /// Collider2D.
    /// </summary>
    public Collider2D Collider2D { get; private set; }

    /// <summary>
    /// Timer for attack animations example: slam, sawing, etc...
    /// </summary>
    public float AttackTimer { get; set; }

    /// <summary>
    /// Timer to wait in between attacks (real time)
    /// </summary>
    public float TimerBetweenAttacks { get; set; }

    /// <summary>
    /// When should enemy take damage after the attack animation started?
    /// Example: all attack animation starts with a wind-up then after a certain time it should be dealing damage. 
    /// </summary>
    public float AttackDamageDelayTimer { get; set; }

    /// <summary>
    /// Timer for special attack animations example: slam, sawing, etc...
    /// </summary>
    public float SpecielAttackTimer { get; set; }

    /// <summary>
    /// Timer to wait in between special attacks (real time)
    /// </summary>
    public float TimerBetweenSpecials { get; set; }

    /// <summary>
    /// When should enemy take damage after the special attack animation started?
    /// Example: all attack animation starts with a wind-up then after a certain time it should be dealing damage.
    /// </summary>
    public float SpecielAttackDamageDelayTimer { get; set; }

    /// <summary>
    /// Universal cast prerequisite.
    /// </summary>
    public TrapCastPrerequisite TrapCastPrerequisite { get; set; }

    /// <summary>
    /// Universal cast prerequisite.
    /// </summary>
    public StrikeCastPrerequisite StrikeCastPrerequisite { get; set; }

    /// <summary>
    /// Universal cast prerequisite.
    /// </summary>
    public ProjectileCastPrerequisite ProjectilePrerequisite { get; set; }

    /// <summary>
    /// Countinuatian condition.
    /// </summary>
    public ContinuatianCastPrerequisite ContinuatianCastPrerequisite { get; set; }

    /// <summary>
    /// Has this enemy been affected by an arch spell?
    /// </summary>
    public bool AffectedByArchSpell { get; set; }

    /// <summary>
    /// Reference to the enemy health bar we use.
    /// </summary>
    public EnemyHealthBar EnemyHealthbar { get { return healthBar; } }

    /// <summary>
    /// Target that this enemy will go towards.
    /// </summary>
    public Vector2 Target { get; set; }

    /// <summary>
    /// If allays are around they will "appear" as target. But what
    /// if we dont want enemy to try to damage anthing but what we give this enemy
    /// as target?
    /// </summary>
    public Vector2 NoneAllyTargetPoint { get; set; }

    /// <summary>
    /// Are we in a state that CAN initiate attack immediately?
    /// </summary>
    public bool CanAttack { get; set; }
    /// <summary>
    /// A none damaging stat we can give to this enemy to make him panic.
    /// </summary>
    public float FearTimer { get; set; }
    /// <summary>
    /// Sometimes we "swap" the specie and model of this enemy to something else
    /// RELATED TO A TIMER thats when we assign this to true.
    /// </summary>
    public bool Polymorphed { get; set; }
    /// <summary>
    /// This value is used in the lesser energy burden spell. 
    /// the enemy doesnt "know" that we have given it a modified heatwave timer (heatwavetimer - burden.value)
    /// We must work around this if we attempt to access the CurrentHealwaveTimer, but in our case
    /// we actually need the virtual heatwave time except when looking the overheat healthbar 
    /// (MaxCurrenHeatWaveTimer shows the non-burden-affected value
    /// </summary>
    public int BurdenModifier { get; set; }
    /// <summary>
    /// Easy way to change the animation speed of a regular visual enemy gameobject.
    /// </summary>
    public float AnimationSpeed { get; set; }
    /// <summary>
    /// Timer set for if we want the enemy to ignore movement and attacks/special.
    /// Stun is motherfuckin immobilize.
    /// </summary>
    public float ImmobilizedTimer { get; set; }
    /// <summary>
    /// If we dont want a enemy to take movements in certain states but still want "tic" everything else when him.
    /// example, in final boss talk between phase 1 and 2 we dont want any attacks.
    /// </summary>
    public StateGeneric<Enemy> ReferenceState { get; set; }

    /// <summary>
    /// Is this object bound to its scene?
    /// </summary>
    bool sceneBound;

    /// <summary>
    /// Have we added our backfire time to this enemy? Used by the glowworm numerous state
    /// but had to be here since numerous is also reused for impmove.
    /// </summary>
    public float HeatWaveBurnTimer { get; set; }
    /// <summary>
    /// Has this enemy been affected by the gloudbreaker hammer? continue to do that stuff while he not attacking..
    /// </summary>
    public bool IsBehaviourAffected { get; set; }
    /// <summary>
    /// Time left before the damage material is swapped back to the normal material.
    /// </summary>
    float redness;
    /// <summary>
    /// Material used when not showing damage.
    /// </summary>
    [SerializeField]
    internal Material NormalMaterial;
    /// <summary>
    /// Material used when taking damage.
    /// </summary>
    [SerializeField]
    internal Material DamageMaterial;

    /// <summary>
    /// Timer used for a few different purposes.
    /// </summary>
    public float DeathAnimationTimer { get; set; }

    /// <summary>
    /// Current heat wave timer of this enemy.
    /// </summary>
    public float CurrentHeatWaveTimer { get; set; }
    /// <summary>
    /// Which status effect have we been affected by last?
    /// </summary>
    public StatusEffect CurrentEffect { get; set; }
    /// <summary>
    /// Prefab id so we can retrieve this enemy of the same prefab in the pool.
    /// </summary>
    int prefabID;

    /// <summary>
    /// Is the enemy asleep?
    /// </summary>
    internal bool asleep;

    internal int burdenModifier;

    /// <summary>
    /// What element did the attacker attack with the last time?
    /// </summary>
    public SpellElement[] ElementsDamagedByLast { get; private set; }

    /// <summary>
    /// Maximum heat wave timer, not affected by the burden modifier.
    /// </summary>
    public float MaxCurrentHeatWaveTimer { get; set; }

    /// <summary>
    /// Event for when damage occurs to the enemy, this is how reflection spells updates.
    /// </summary>
    event EventHandler<CustomEventArgs> onDamageTaken;

    /// <summary>
    /// Event raised before damage is applied, listeners may change the damage.
    /// </summary>
    event EventHandler<CustomEventArgs> beforeTakeDamage;

    /// <summary>
    /// Event for when damage occurs to the enemy, or when they are healed, this is how revelation spells updates.
    /// </summary>
    public event EventHandler<CustomEventArgs> OnDamageTaken
    {
        add { onDamageTaken += value; }
        remove { onDamageTaken -= value; }
    }

    /// <summary>
    /// Event raised before damage is applied, listeners may change the damage.
    /// </summary>
    public event EventHandler<CustomEventArgs> BeforeTakeDamage
    {
        add { beforeTakeDamage += value; }
        remove { beforeTakeDamage -= value; }
    }

    /// <summary>
    /// Get the health attributes of this enemy.
    /// </summary>
    public Health Health { get { return health; } }

    /// <summary>
    /// Get my current max health.
    /// </summary>
    public float MaxHealth { get { return MyInfo.MaxHealth; } }

    /// <summary>
    /// Get my current health.
    /// </summary>
    public float CurrentHealth { get { return health.CurrentHealth; } }

    /// <summary>
    /// 2d tracker for this enemy.
    /// </summary>
    public Collider2D ColliderToTrack { get; set; }

    /// <summary>
    /// The machine species this enemy is associated with.
    /// </summary>
    public MachineMarker TargetMachine
    {
        get
        {
            return targetMachine;
        }
    }

    /// <summary>
    /// Stored local reference to the sprite this enemy is using.
    /// </summary>
    public SpriteRenderer SpriteRenderer { get { return spriteRenderer; } }

    /// <summary>
    /// Shouldnt be destroyed, typically ExoShields and animators is found here.
    /// </summary>
    public List<GameObject> DontDestroyChildOnDeath { get { return dontDestroyChildrenOnDeath; } }

    /// <summary>
    /// Colliders that this enemy reside in right now
    /// </summary>
    public ReadOnlyCollection<Collider2D> CollidersInsideZone
    {
        get
        {
            return collidersInZone.AsReadOnly();
        }
    }

    /// <summary>
    /// Specie of enemy.
    /// </summary>
    [SerializeField]
    MachineMarker targetMachine = MachineMarker.EarthGolem;

    /// <summary>
    /// Pathfinding movement RVO.
    /// </summary>
    [SerializeField]
    RVOController controller;

    /// <summary>
    /// Children that should not be destroyed on death.
    /// </summary>
    [SerializeField]
    List<GameObject> dontDestroyChildrenOnDeath;
    /// <summary>
    /// Regular enemies: The main sprite renderer. If any boss spawned visual thats also this sprite renderer.
    /// Boss: A previous visual can be stored as usual, and then another prefbase is spawned.
    /// </summary>
    [SerializeField]
    SpriteRenderer spriteRenderer;

    [SerializeField]
    FadeOut chargeStunnedEffect;

    [SerializeField]
    internal bool IsFlying;

    [SerializeField]
    internal FadeIn fadeIn;
    [SerializeField]
    internal FadeOut fadeOut;
    [SerializeField]
    internal FadeOut SummoningRing;

    [SerializeField]
    internal Enemy EnemyToSpawnForSpecial;

    /// <summary>
    /// Stores coliders that this enemy resides inside of right now, used for 
    /// the explosion glyph and more.
    /// </summary>
    List<Collider2D> collidersInZone = new List<Collider2D>();

    /// <summary>
    /// Shortcut to use event args.
    /// </summary>
    CustomEventArgs eventArgs = new CustomEventArgs();

    /// <summary>
    /// Invoked when this enemy is despawned.
    /// </summary>
    public Action Despawned { get; set; }

    /// <summary>
    /// Rotation to aim for, in degrees.
    /// </summary>
    public float TargetRotationDegrees { get; set; }

    /// <summary>
    /// Has the enemy just spawned?
    /// </summary>
    bool justSpawned;
    /// <summary>
    /// On death their attack wont diminish completely immediately
    /// </summary>
    internal int LessDamageDealt;

    /// <summary>
    /// Status effect state and when something happens.
    /// </summary>
    public EnemyStatusStates ActiveStatusState { get; set; }

    internal Func<BoolHolder, bool> ShouldTakeDamage;
    /// <summary>
    /// All enemies require a follow cast prerequisite.
    /// </summary>
    internal FollowCastPrerequisite FollowPrerequisite;

    /// <summary>
    /// If we suffer damage we can blow up to satisfy them damage!!!
    /// </summary>
    internal int EyeForAnEyeCount;

    // What state should the enemy be immobilized into?
    internal EnemyStates ImmobilizedState;

    /// <summary>
    /// Time left until spawning has been overridden and imun lifted
    /// </summary>
    internal float ImmuneTimer;

    internal bool started;
    #endregion

    #region General Methods

    public float MoveSpeed
    {
        get
        {
            return aIPath.speed;
        }
        set
        {
            aIPath.speed = value;
        }
    }

    void Awake()
    {
        // Create our health bar canvas if it has not pthen instantiated yet.
        if (!HealthBarCanvas)
        {
            HealthBarCanvas = Instantiate(EnemyInfoManager.Instance.EnemyUICanvasPrefab);
            // The canvas is created once by the first enemy and survives scene loads, shared by
            // every enemy's bar.
            DontDestroyOnLoad(HealthBarCanvas);
        }

        if (MyFocus == null)
        {
            MyFocus = GetComponent<CameraFocus>();
        }

        // This can only be determined within me, the operator.
        eventArgs.TargetSender = this;
    }

    /// <summary>
    /// Resets the transform and despawns my enemy.
    /// </summary>
    /// <param name="arg0"></param>
    /// <param name="arg1"></param>
    void OnSceneLoaded(Scene arg0, LoadSceneMode arg1)
    {
        // Do not despawn a dummy enemy becuz it keeps me a well known reference across scenes.
        if (targetMachine != MachineMarker.Dummy && gameObject.activeSelf)
        {
            // Need to remove any movement the impmove might have to prevent NPE because im removed from the pool.
            if (targetMachine == MachineMarker.FireImp || targetMachine == MachineMarker.EarthImp)
            {
                ImpMove.Instance.RemoveUser(this);
            }

            // The death hooks are cleared so a scene change does not run them for an enemy that
            // never died.
            MachineInstance.FindStateOfType<EnemyDeath>().ClearOnDeathEnter();

            foreach (Transform child in transform)
            {
                // Something is only destoyed if its not one of my DontDestroyChild.
                if (!DontDestroyChildOnDeath.Contains(child.gameObject) && child.GetComponent<IPoolableUnityObject>() == null)
                {
                    Destroy(child.gameObject);
                }
            }

            // In the Arena scene enemies stay alive across the load; everywhere else they return
            // to the pool.
            if (arg0.name != "Arena")
            {
                // Dont mess with rvo objct when we are despawning.
                if (controller != null)
                {
                    controller.enabled = false;
                }

                UnityObjectPool.Despawn(this, false);
            }
        }
    }

    /// <summary>
    /// Stop me in my tracks and play idle animation.
    /// </summary>
    public void Stop()
    {
        // Nothing happens when there is no Character component.
        if (Character)
        {
            Character.MoveDirection = Vector2.zero;
            Character.MoveSpeed = 0;
            Character.MoveAccel = 0;
            Character.Velocity = Vector2.zero;
            RigidBody2D.velocity = Vector2.zero;
            Character.Movement();
            animator.SetFloat("Horizontal", 0);
            animator.SetFloat("Vertical", 0);
        }
    }

    public Character Character
    {
        get
        {
            return myCharacter;
        }
    }

    /// <summary>
    /// Instance stats, set stats according to target algorithm and then engage our enemy. 
    /// </summary>
    void Start()
    {
        started = true;
        SceneManager.sceneLoaded += OnSceneLoaded;
        // This takes the first non-trigger collider. It throws if the enemy has only triggers.
        Collider2D = GetComponents<Collider2D>().Where(c => c.isTrigger == false).ElementAt(0);

        CanAttack = true;

        // Enemy are constructed from a constructor, which machine its going to be is therefore predetermened.
        Init(targetMachine);
        MyInfo = EnemyInfoManager.Instance.GetInfo(targetMachine);

        // Z is pinned to -0.1 so the sprite sorts in front of the ground plane.
        transform.position = new Vector3(transform.position.x, transform.position.y, -0.1f);
        if (!spriteRenderer)
        {
            // Now get current enemy info, find the sprite renderer.
            spriteRenderer = GetComponent<SpriteRenderer>();
        }

        health = GetComponent<Health>();
        animator = GetComponent<Animator>();
        RigidBody2D = GetComponent<Rigidbody2D>();
        aIPath = GetComponent<AIPath>();
        myCharacter = GetComponent<Character>();
        // This keeps the renderer's current material as the normal one, unless it is already the
        // serialized one.
        NormalMaterial = NormalMaterial != spriteRenderer.material ? spriteRenderer.material : NormalMaterial;

        AnimationSpeed = 1;

        // We wont need much in the dummy..
        if (targetMachine != MachineMarker.Dummy)
        {
            aIPath.speed = MyInfo.MoveSpeed;
        }

        AttackTimer = MyInfo.AttackAnimationTime;
        // A random 0.1 to 1.9 s is added to the first attack and special cooldowns, so enemies
        // spawned together do not strike in sync. For example, a 3 s base becomes 3.1 to 4.9 s.
        TimerBetweenAttacks = MyInfo.TimeBetweenAttacks + UnityEngine.Random.Range(0.1f, 1.9f);

        SpecielAttackTimer = MyInfo.SpecialAttackAnimationTime;
        TimerBetweenSpecials = MyInfo.TimeBetweenSpecialAttacks + UnityEngine.Random.Range(0.1f, 1.9f);

        AttackDamageDelayTimer = MyInfo.AttackAnimationDamageDelay;
        SpecielAttackDamageDelayTimer = MyInfo.SpecielAttackAnimationDamageDelay;

        if (health != null)
        {
            health.Init(MyInfo.MaxHealth, false, Death);
            healthBar = Instantiate(EnemyInfoManager.Instance.HealthBarPrefab);
            healthBar.Init(health, null, this);
            // The bar is parented to the shared canvas, not the enemy, so OnDestroy has to destroy
            // it separately.
            healthBar.transform.SetParent(HealthBarCanvas.transform, false);
        }

        if (targetMachine == MachineMarker.Dummy)
        {
            MachineInstance.ChangeState<EnemyMovement>(this);
            // Added so that abilities can be tested
            MachineInstance.ActivateAdditiveState<EnemyTargeting>(this);
        }
        else
        {
            MachineInstance.ChangeState<EnemySpawning>(this);
        }

        // The pool will "start" activly as the first object it is despawned, so despawn manually.
        if (targetMachine != MachineMarker.Dummy)
        {
            // Non-dummy enemies return to the pool straight after setup. The pool spawns them
            // again later, and OnSpawned then does the real activation.
            UnityObjectPool.Despawn(this, true);
        }
    }

    /// <summary>
    /// Method that gets exectued when the enemy HP gets reduced to 0.
    /// </summary>
    void Death()
    {
        //if the enemy really is dead
        if (health.CurrentHealth <= 0)
        {
            // Final boss have alot of audio routines atached to it.
            if (targetMachine == MachineMarker.Gullinbursti || targetMachine == MachineMarker.Catoblepas)
            {
                DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Crystal_Cape_Buffalo_NA_1_body");
                DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Crystal_Cape_Buffalo_NA_Charge_1");
            }

            if (controller != null)
            {
                controller.enabled = false;
            }

            // Make sure healthbar is NOT visible
            healthBar.gameObject.SetActive(false);

            //The non-final-boss enemies would have different speeches, and the rest would play the same visual on death.
            switch (targetMachine)
            {
                case MachineMarker.Terrarian:
                    MachineInstance.ChangeState<BossTalk>(this);
                    break;

                case MachineMarker.Ashbel:
                    MachineInstance.ChangeState<BossTalk>(this);
                    break;

                case MachineMarker.Elymas:
                    MachineInstance.ChangeState<BossTalk>(this);
                    break;
                //Special case
                case MachineMarker.Neve:
                    Anim.Play("TransformBack");
                    MachineInstance.ChangeState<BossTalk>(this);
                    break;

                case MachineMarker.Parthax:
                    MachineInstance.ChangeState<BossTalk>(this);
                    break;

                default:
                    MachineInstance.ChangeState<EnemyDeath>(this);
                    break;
            }
        }
    }

    /// <summary>
    /// Take damage like a real enemy.
    /// </summary>
    /// <param name="points">The value to subtract from our health.</param>
    /// <param name="elements">The elements of the attack, compared with our own element.</param>
    public bool TakeDamage(float points, SpellElement[] elements, SpellType spellType = SpellType.None, bool crit = false)
    {
        // Immune, freshly spawned enemies and any hit landed while a boss is talking are ignored
        // completely, with no label, no event and a false result.
        if (ImmuneTimer > 0.0f || GameManager.Instance.BossIsTalking)
        {
            return false;
        }

        if (health == null && targetMachine == MachineMarker.Dummy)
        {
            GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, "- " + points.ToString("0"), PlayerCasting.Instance.Damage, crit);
            Anim.Play("DummyHit");
            return false;
        }

        // Each pending Eye For An Eye charge returns the whole hit to the player instead of this
        // enemy, one charge per hit. The truncating int cast turns 12.7 into 12.
        if (EyeForAnEyeCount > 0)
        {
            EyeForAnEyeCount--;
            GameManager.Player.TakeDamage((int)points, this, fadeIn);
            return false;
        }

        // A fresh BoolHolder is passed every call, so the predicate can only veto a hit through
        // its return value.
        if (ShouldTakeDamage != null && !ShouldTakeDamage(new BoolHolder()))
        {
            return false;
        }

        // Hits during spawning never touch health; they only show the immortal label and return
        // false.
        if (ActiveState.StateType != typeof(EnemySpawning))
        {
            // If we are currently polymorphed, blow up now.
            if (Polymorphed)
            {
                // A polymorphed enemy dies on any hit, but the damage below still runs in the same
                // call.
                MachineInstance.ChangeState(EnemyDeath.Instance, this);
            }

            ElementsDamagedByLast = elements;

            // Listeners add a delta into UpdatedValue, which is reset to 0 first so one hit's
            // change never leaks into the next. Example: 10 points plus a delta of 5 gives 15.
            if (beforeTakeDamage != null)
            {
                // eventArgs is one shared instance, so listeners must not keep it past the call.
                eventArgs.UpdatedValue = 0;
                beforeTakeDamage(elements, eventArgs);
                points += eventArgs.UpdatedValue;
            }

            if (health.CurrentHealth > 0)
            {
                // The element bonus applies once per element in the attack. With ElementalDamage
                // 5, a Fire enemy hit by 20 points of Arcane and Frost takes 20 + 5 - 5 = 20.
                // Nothing clamps the result, so points can end at zero or below.
                for (int i = 0; i < elements.Length; i++)
                {
                    SpellElement element = elements[i];

                    switch (MyInfo.Element)
                    {
                        case SpellElement.Fire:
                            if (element == SpellElement.Arcane)
                            {
                                points += SpellInfoManager.Instance.ElementalDamage;
                            }
                            else if (element == SpellElement.Frost)
                            {
                                points -= SpellInfoManager.Instance.ElementalDamage;
                            }
                            break;
                        case SpellElement.Earth:
                            if (element == SpellElement.Frost)
                            {
                                points += SpellInfoManager.Instance.ElementalDamage;
                            }
                            else if (element == SpellElement.Arcane)
                            {
                                points -= SpellInfoManager.Instance.ElementalDamage;
                            }
                            break;
                        case SpellElement.Frost:
                            if (element == SpellElement.Fire)
                            {
                                points += SpellInfoManager.Instance.ElementalDamage;
                            }
                            else if (element == SpellElement.Earth)
                            {
                                points -= SpellInfoManager.Instance.ElementalDamage;
                            }
                            break;
                        case SpellElement.Arcane:
                            if (element == SpellElement.Earth)
                            {
                                points += SpellInfoManager.Instance.ElementalDamage;
                            }
                            else if (element == SpellElement.Fire)
                            {
                                points -= SpellInfoManager.Instance.ElementalDamage;
                            }
                            break;
                    }
                }

                // The bar and the label only appear for positive damage, but health.TakeDamage
                // still runs with zero or negative points.
                if (points > 0)
                {
                    healthBar.Show();
                    GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, "- " + points.ToString("0"), PlayerCasting.Instance.Damage, crit);
                }

                health.TakeDamage(points);

                // Polar Chameleon's special skips the red flash so its own material is not
                // overwritten.
                if (ActiveState != PolarChameleonSpecial.Instance)
                {
                    redness = 0.1f;
                    spriteRenderer.material = DamageMaterial;
                }

                if (onDamageTaken != null)
                {
                    eventArgs.UpdatedValue = 0;
                    eventArgs.RunningScriptedInstance = false;
                    onDamageTaken(elements, eventArgs);
                }
            }
            else
            {
                // Hits on an already-dead enemy still raise onDamageTaken and return true, so
                // listeners such as reflection spells keep updating.
                if (onDamageTaken != null)
                {
                    eventArgs.UpdatedValue = 0;
                    eventArgs.RunningScriptedInstance = false;
                    onDamageTaken(elements, eventArgs);
                }
            }
            return true;
        }
        else
        {
            GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, LocalizationKit.Instance[TextMarker.EnemyImmortal], PlayerCasting.Instance.PickUp);
        }
        return false;
    }

    public void Heal(float healPoints)
    {
        // During spawning, healing bypasses the polymorph, Dummy and positive-amount checks and
        // shows no label. This lets spawn routines fill health directly.
        if (ActiveState.StateType != typeof(EnemySpawning))
        {
            if (!Polymorphed)
            {
                if (healPoints > 0 && targetMachine != MachineMarker.Dummy)
                {
                    health.Heal(healPoints);
                    healthBar.Show();
                }

                // The green label is shown even for zero or negative amounts, which never heal.
                GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, "+ " + healPoints.ToString("0"), Color.green);
            }
        }
        else
        {
            if (ActiveState.StateType == typeof(EnemySpawning))
            {
                health.Heal(healPoints);
            }
        }
    }

    public void GiveStatusEffect(SpellObject spell, StatusEffect effectPrefab, int extraTicks, float extraChance, int extraDamageForEachTick, Action<Enemy, RuneFourPackage> delegateToInvokeIf4 = null)
    {
        if (ActiveState != EnemySpawning.Instance)
        {
            // The Dummy accepts effects with no health check. Other enemies must be alive and past
            // spawning.
            if (TargetMachine == MachineMarker.Dummy || health.CurrentHealth > 0f)
            {
                StatusEffect effect = MonoBehaviour.Instantiate(effectPrefab);
                effect.transform.SetParent(transform, false);
                effect.Init(spell, this, extraTicks, extraChance, extraDamageForEachTick, delegateToInvokeIf4);
            }
        }
    }

    public void RemoveNullColliderInZone(Collider2D colliderNull)
    {
        if (collidersInZone.Contains(colliderNull))
        {
            collidersInZone.Remove(colliderNull);
        }
    }
    #endregion

    public bool JustSpawnedFirstAnimation()
    {
        bool returnValue = justSpawned;

        // The five talking bosses keep justSpawned set, so they report true on every call. Other
        // enemies start the walk at a random time offset and clear the flag after the first call.
        if (returnValue && 
            targetMachine != MachineMarker.Neve && targetMachine != MachineMarker.Terrarian && targetMachine != MachineMarker.Parthax && targetMachine != MachineMarker.Ashbel && targetMachine != MachineMarker.Elymas)
        {
            Anim.Play("WalkRight", 0, UnityEngine.Random.value * 10);
            justSpawned = false;
        }

        return returnValue;
    }
    #region Death/Despawn/Respawn

    public void OnSpawned()
    {
        justSpawned = true;

        // When my pool is first initialized (or scene booted it) we dont want to run the code below.
        if (started)
        {
            // A despawned enemy might not have the RVO controller.
            if (controller != null)
            {
                controller.enabled = true;
            }

            AffectedByArchSpell = false;
            GameManager.Instance.AddEnemy(this);

            if (targetMachine == MachineMarker.Neve)
            {
                // Neve is shifted down one unit to line up with its transform animation.
                transform.position -= new Vector3(0, 1, 0);
                Anim.Play("HristTranform");
            }

            // When im respawning with re-renablage after being killed at least once.
            if (beenActive)
            {
                // Deal with possible engine error which caused to externally killed when designer declared it as either
                // fight boss 1, scirpted boss death etc..
                if (ActiveState && ActiveState.StateType != typeof(EnemySpawning))
                {
                    MachineInstance.ChangeState<EnemySpawning>(this);
                }
                else if (ActiveState && ActiveState.StateType == typeof(EnemySpawning))
                {
                    ActiveState.Enter(this);
                }
                else
                {
                    MachineInstance.ChangeState<EnemySpawning>(this);
                }
                healthBar.ResetHealthbar();
                healthBar.gameObject.SetActive(true);
                Collider2D.enabled = true;
            }
        }
    }

    // Despawn (after death)
    public void OnDespawned()
    {
        // OnDespawned runs when i am started either via enabling gameobject or Start method is run. Belive me.
        if (started)
        {
            spriteRenderer.enabled = false;
            beenActive = true;
            // Remove me from gamemanager enemy list
            GameManager.Instance.RemoveEnemy(this);

            foreach (Transform child in transform)
            {
                IPoolableUnityObject poolable;

                // Only destory those objects that not are IPoolable in the pool. Those are already store elseware.
                if ((poolable = child.GetComponent<IPoolableUnityObject>()) != null && !DontDestroyChildOnDeath.Contains(child.gameObject))
                {
                    UnityObjectPool.Despawn(poolable, false);
                }
                else
                {
                    // Not my DontDestroyChild list
                    if (!DontDestroyChildOnDeath.Contains(child.gameObject))
                    {
                        Destroy(child.gameObject);
                    }
                }
            }

            if (Despawned != null)
            {
                Despawned();
            }

            // Run end on all additive states.
            for (int i = 0; i < AdditiveStates.Count; i++)
            {
                ChangeAdditiveStateStatus(this, AdditiveStates.Keys.ElementAt(i), false);
            }
        }
    }

    /// <summary>
    /// Destroy the healthbar too!
    /// </summary>
    protected override void OnDestroy()
    {
        // During shutting down, we might close unity faster than a ontriggerenter is processed - making currentscene refering nonactive scene.
        if (!Singleton.IsApplicationClosing)
        {
            SceneManager.sceneLoaded -= OnSceneLoaded;
        }

        if (healthBar)
        {
            Destroy(healthBar.gameObject);
        }
        base.OnDestroy();
    }
    #endregion

    #region Physics methods
    /// <summary>
    /// Keep track of collisions.
    /// </summary>
    /// <param name="collision">The object I am in contact with right now.</param>
    void OnCollisionEnter2D(Collision2D collision)
    {
        Player player = collision.gameObject.GetComponent<Player>();
        if (player != null && player.Dashing)
        {
            // Freezing position while the player dashes into us keeps the dash from shoving the
            // enemy. OnCollisionExit2D lifts the freeze again, apart from its listed exceptions.
            RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        }

        // Only Gullinbursti and Catoblepas in the charge state get stunned by collisions. Every
        // other enemy, or these bosses in any other state, only gets the player-dash freeze above.
        if (((targetMachine == MachineMarker.Gullinbursti && ActiveState == EnemyChargeMovement.Instance) || (targetMachine == MachineMarker.Catoblepas && ActiveState == EnemyChargeMovement.Instance)))
        {
            DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Crystal_Cape_Buffalo_NA_Charge_1");
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Crystal_Cape_Buffalo_NA_Hit_1");

            Ally a;

            // Deal some damage
            if ((player = collision.gameObject.GetComponent<Player>()) != null)
            {
                player.TakeDamage(MyInfo.AttackDamage, this, true);
            }
            else if ((a = collision.gameObject.GetComponent<Ally>()) != null)
            {
                a.TakeDamage(MyInfo.AttackDamage);
            }

            // Reversing the velocity bounces the charging boss back off whatever it hit before the
            // stunned state takes over.
            RigidBody2D.velocity *= -1;

            // Turn around
            EnemyChargeMovement.Instance.HitOther[this] = true;

            // This is always true right after the assignment above, so a charge collision always
            // flashes the damage material.
            if (EnemyChargeMovement.Instance.HitOther[this])
            {
                redness = 0.1f;
                spriteRenderer.material = DamageMaterial;
            }

            // Stun length is 1.8 s plus a random 0 to 1.1 s, so each wall hit immobilizes for 1.8
            // to 2.9 s. The same value drives the stun effect's fade timer, so the visual and the
            // stun end together.
            ImmobilizedTimer = 1.8f + UnityEngine.Random.Range(0.0f, 1.1f); //Time it takes to be immobilized, get the image off the wall, all that stuff..

            var f = Instantiate(chargeStunnedEffect);
            f.Timer = ImmobilizedTimer;
            f.transform.SetParent(transform);
            f.transform.localPosition = new Vector2(1f, 1);

            MachineInstance.ChangeState(EnemyStunned.Instance, this);
        }
    }

    /// <summary>
    /// Keep track of collisions.
    /// </summary>
    /// <param name="collision">The object I am in contact with right now.</param>
    void OnCollisionStay2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        }
    }

    /// <summary>
    /// Keep track of collisions.
    /// </summary>
    /// <param name="collision">The object I am in contact with right now.</param>
    void OnCollisionExit2D(Collision2D collision)
    {
        // Terrarian, spawning, dying, immobilized or sleeping enemies keep their frozen
        // constraints when the player leaves contact. Only awake, active enemies get position
        // movement back.
        if (targetMachine == MachineMarker.Terrarian
            || ActiveState == EnemySpawning.Instance
            || ActiveState.StateType == typeof(EnemyDeath)
            || ImmobilizedTimer > 0
            || asleep)
        {
            return;
        }

        if (collision.gameObject.GetComponent<Player>() != null)
        {
            // Only rotation stays frozen, which restores normal movement after the player-contact
            // freeze.
            RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    void OnTriggerEnter2D(Collider2D other)
    {
        // Only player projectiles are tracked as zones. RemoveNullColliderInZone clears entries
        // whose collider was destroyed before its exit event.
        if (other.GetComponent<PlayerProjectile>())
        {
            collidersInZone.Add(other);
        }
    }

    void OnTriggerExit2D(Collider2D other)
    {
        if (other.GetComponent<PlayerProjectile>())
        {
            collidersInZone.Remove(other);

            // A tracked projectile that leaves is forgotten so ColliderToTrack never points at
            // something outside.
            if (other == ColliderToTrack)
            {
                ColliderToTrack = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// Here we do something.
    /// </summary>
    void Update()
    {
        // The only do no rest enemy!
        if (targetMachine == MachineMarker.Dummy)
        {
            asleep = false;
        }

        // This is a fallback that sends any dead non-dummy enemy into death or boss talk even if
        // the health callback was missed.
        if (targetMachine != MachineMarker.Dummy && health.CurrentHealth <= 0)
        {
            asleep = false;

            if (ActiveState.StateType != typeof(EnemyDeath) && ActiveState.StateType != typeof(BossTalk))
            {
                Death();
            }
        }

        // redness counts down from 0.1 s set by a hit, so the damage material shows for about one
        // tenth of a second.
        redness -= Time.deltaTime;

        if (redness <= 0)
        {
            spriteRenderer.material = NormalMaterial;
        }

        // We need the renderer to stay.
        if (GameManager.Instance.BossIsTalking && 
            targetMachine != MachineMarker.Parthax 
            && targetMachine != MachineMarker.Neve 
            && targetMachine != MachineMarker.Elymas 
            && targetMachine != MachineMarker.Ashbel 
            && targetMachine != MachineMarker.Terrarian)
        {
            spriteRenderer.material = NormalMaterial;
            return;
        }

        if (ImmuneTimer >= 0.0f)
        {
            ImmuneTimer -= Time.deltaTime;
        }

        if (asleep)
        {
            return;
        }

        if (targetMachine == MachineMarker.Medusozoa && GameManager.Player != null)
        {
            if (GameManager.Player.transform.position.x > transform.position.x)
            {
                Character.Flip(1);
            }
            else
            {
                Character.Flip(-1);
            }
        }

        // If the player is gone or dead, every enemy returns itself to the pool. This check runs
        // after the Medusozoa flip, which checks for the player itself.
        if (GameManager.Player == null || GameManager.Player.ActiveState == PlayerDead.Instance)
        {
            UnityObjectPool.Despawn(this, false);
        }

        if (Anim)
        {
            Anim.speed = AnimationSpeed;
        }

        // Cooldowns keep counting down in every state and can go negative. States compare them
        // against zero.
        TimerBetweenAttacks -= Time.deltaTime;
        TimerBetweenSpecials -= Time.deltaTime;

        // State logic runs last, after sleep, boss-talk and despawn checks have had a chance to
        // return early.
        MachineInstance.ExecuteActiveStates(this);
    }

    /// <summary>
    /// Id of the prefab this enemy was pooled from.
    /// </summary>
    public int PrefabID
    {
        get
        {
            return prefabID;
        }
        set
        {
            // This is known realy early in the call stack. Too early for the GameObject aka enemy constructor.
            prefabID = value;
        }
    }

    /// <summary>
    /// Is this object bound to its scene?
    /// </summary>
    public bool SceneBound
    {
        get
        {
            return sceneBound;
        }
        set
        {
            sceneBound = value;
        }
    }

    public GameObject GameObject
    {
        get
        {
            return gameObject;
        }
    }
}
