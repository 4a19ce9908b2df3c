using Pathfinding;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Object for the ally
/// </summary>
public class Ally : MachineOperator<Ally>, IDisable
{
    /// <summary>
    /// Private variable for the healthbar canvas
    /// </summary>
    private static Canvas healthBarCanvas;

    /// <summary>
    /// Private variable for the marker
    /// </summary>
    [SerializeField]
    private MachineMarker targetMachine;

    /// <summary>
    /// Private variable for the normal material
    /// </summary>
    [SerializeField]
    internal Material NormalMaterial;

    /// <summary>
    /// Private variable for the attack material
    /// </summary>
    [SerializeField]
    internal Material DamageMaterial;

    /// <summary>
    /// Private variable for the spell of the ally
    /// </summary>
    [SerializeField]
    private SpellEnum spell;

    /// <summary>
    /// Private variable for the healthbar
    /// </summary>
    [SerializeField]
    private EnemyHealthBar healthbarPrefab;

    /// <summary>
    /// Private variable for the spriterenderer
    /// </summary>
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    /// <summary>
    /// Private variable fade out
    /// </summary>
    [SerializeField]
    internal FadeOut FadeOut;

    /// <summary>
    /// Private field for the health
    /// </summary>
    private Health health;

    /// <summary>
    /// Private field for the redness when damaged
    /// </summary>
    private float redness;

    /// <summary>
    /// Private field for extra damage bonus
    /// </summary>
    internal int ExtraDamage;

    /// <summary>
    /// Private field for extra acceleration bonus
    /// </summary>
    internal float ExtraAccel;

    /// <summary>
    /// Private field for extra speed bonus
    /// </summary>
    internal float ExtraSpeed;

    /// <summary>
    /// Private field for it's timer
    /// </summary>
    internal float AliveTimer;

    /// <summary>
    /// Private field for if the ally is shielded
    /// </summary>
    internal bool IsShielded;
    internal AIPath MyPathing;

    public Collider2D Collider { get; private set; }

    /// <summary>
    /// Public property for AIDestinationSetter
    /// </summary>
    public Vector2 Target { get; set; }

    /// <summary>
    /// Public property for the Animator
    /// </summary>
    public Animator Anim { get; private set; }

    /// <summary>
    /// Public property for the ImmobilizedTimer
    /// </summary>
    public float ImmobilizedTimer { get; set; }

    /// <summary>
    /// Public property for the Rigidbody
    /// </summary>
    public Rigidbody2D RigidBody2D { get; set; }

    /// <summary>
    /// Public property for the Timer
    /// </summary>
    public float DeathAnimationTimer { get; set; }

    /// <summary>
    /// Public property for the character
    /// </summary>
    public Character Character { get; private set; }

    /// <summary>
    /// Public property for the healthbar
    /// </summary>
    public EnemyHealthBar HealthBar { get; private set; }

    /// <summary>
    /// Public property for the scriptable object storing data for the ally
    /// </summary>
    public SpawnSpellObjectStats MyInfo { get; private set; }

    /// <summary>
    /// Public property for the maximum health
    /// </summary>
    public int MaxHealth { get => health.MaxHealth; set => health.MaxHealth = value; }

    /// <summary>
    /// Public property for the spell object of the ally
    /// </summary>
    public SpawnSpellObject SpellObject { get; private set; }

    /// <summary>
    /// Public property for the ally's health
    /// </summary>
    public float CurrentHealth
    {
        get
        {
            return health.CurrentHealth;
        }
    }

    /// <summary>
    /// Public property for it's attack timer
    /// </summary>
    public float AttackTimer { get; set; }

    /// <summary>
    /// Public property for the cooldown of the ally's special attack
    /// </summary>
    public float SpecielAttackCooldown { get; set; }

    /// <summary>
    /// Public property for the damade delay of the ally's attack
    /// </summary>
    public float AttackDamageDelayTimer { get; set; }

    /// <summary>
    /// Public property for the damage delay of the ally's special attack
    /// </summary>
    public float SpecielAttackDamageDelayTimer { get; set; }

    /// <summary>
    /// Public property for the timer of the ally's special attack
    /// </summary>
    public float SpecielAttackTimer { get; set; }

    /// <summary>
    /// Public property for the time between special attacks
    /// </summary>
    public float TimerBetweenSpecials { get; set; }

    /// <summary>
    /// Public property for the ally's attack cooldown
    /// </summary>
    public float AttackCooldown { get; set; }

    /// <summary>
    /// Public property for if the ally can attack
    /// </summary>
    public bool CanAttack { get; set; }

    /// <summary>
    /// Public property for the current enemy
    /// </summary>
    public Enemy Enemy { get; set; }

    /// <summary>
    /// Public property for the target it follows
    /// </summary>
    public MachineMarker TargetMachine
    {
        get => targetMachine;
    }

    /// <summary>
    /// Public property for the spell the ally uses
    /// </summary>
    public SpellEnum SpellEnum
    {
        get => spell;
    }

    /// <summary>
    /// Method that is triggered at the start
    /// </summary>
    private void Awake()
    {
        MyPathing = GetComponent<AIPath>();

        // GetSceneAt(1) throws if fewer than two scenes are loaded. In the lobby the CameraFocus
        // component is removed.
        if (SceneManager.GetSceneAt(1).name == "Lobby")
        {
            Destroy(GetComponent<CameraFocus>());
        }


        //Set automatic for those added via inspector
        Collider = GetComponent<Collider2D>();
        RigidBody2D = GetComponent<Rigidbody2D>();
        
        // Requires SpellInfoManager.Init to have run and a SpawnStats entry whose Spell matches
        // this ally's spell. Health, lifetime and movement all read from MyInfo.
        MyInfo = SpellInfoManager.Instance.SpawnStats.Find(s => s.Spell == spell);
        Init(targetMachine);
        this.Character = GetComponent<Character>();
        this.SpellObject = GetComponent<SpawnSpellObject>();
        Anim = GetComponent<Animator>();
        
        MachineInstance.Init();

        // All allies share one overlay canvas held in a static field. It survives scene loads and
        // is rebuilt only once destroyed.
        if (!healthBarCanvas)
        {
            healthBarCanvas = new GameObject("AllyHealthBars").AddComponent<Canvas>();
            healthBarCanvas.renderMode = RenderMode.ScreenSpaceOverlay;
            CanvasScaler temp = healthBarCanvas.gameObject.AddComponent<CanvasScaler>();
            temp.uiScaleMode = CanvasScaler.ScaleMode.ScaleWithScreenSize;
            // A 320 by 180 reference with Expand scales the bars with the screen, keeping them
            // whole on any aspect ratio.
            temp.referenceResolution = new Vector2(320f, 180f);
            temp.screenMatchMode = CanvasScaler.ScreenMatchMode.Expand;
            temp.referencePixelsPerUnit = 16;
            healthBarCanvas.sortingOrder = 0;
            DontDestroyOnLoad(healthBarCanvas);
        }

        health = GetComponent<Health>();
        // Death is passed as the health callback. It acts only once health is at or below zero.
        health.Init(MyInfo.Health, true, Death);

        HealthBar = Instantiate(healthbarPrefab);
        HealthBar.transform.SetParent(healthBarCanvas.transform);
        // Parenting under the scaled canvas alters the bar's scale, so it is reset to one.
        HealthBar.transform.localScale = Vector3.one;
        HealthBar.Init(health, this);
    }

    /// <summary>
    /// Method that is triggered on enable of the object
    /// </summary>
    private void OnEnable()
    {
        // Lifetime and movement are recomputed from MyInfo plus the Extra bonuses on every enable.
        // Bonuses set while disabled take effect on the next enable.
        AliveTimer = MyInfo.AliveTime;
        this.Character.MoveSpeed = MyInfo.MoveSpeed + ExtraSpeed;
        this.Character.MoveAccel = MyInfo.MoveAccel + ExtraAccel;
        GameManager.Instance.AddAlly(this);

        if (HealthBar != null)
        {
            HealthBar.Show();
        }

        if (GameManager.Player != null)
        {
            // Subscribed here and removed in OnDisable, so a re-enabled ally holds only one
            // handler.
            GameManager.Player.OnDeath += DestroyGameObject;
        }

        foreach (var item in GameManager.Instance.EnemiesInArena)
        {
            // The Contains check keeps a re-enabled ally from being listed twice as a target of
            // the same enemy.
            if(!item.AIPath.targets.Contains(transform))
            {
                item.AIPath.targets.Add(transform);
            }
            
            // Registers RemoveFromPath with each current enemy's death, so this ally stops pathing
            // to enemies that die.
            EnemyDeath.Instance.AddOnDeathEnter(item, RemoveFromPath);
        }
    }

    private void RemoveFromPath(Enemy obj)
    {
        if (MyPathing != null)
        {
            MyPathing.targets.Remove(obj.transform);
        }
    }

    /// <summary>
    /// Method to make the ally stop moving
    /// </summary>
    public void Stop()
    {
        // Speed and acceleration stay zero after this; in this class only OnEnable sets them back.
        if (Character)
        {
            Character.MoveDirection = Vector2.zero;
            Character.MoveSpeed = 0;
            Character.MoveAccel = 0;
            Character.Movement();
            RigidBody2D.velocity = Vector2.zero;
            Anim.SetFloat("Horizontal", 0f);
            Anim.SetFloat("Vertical", 0f);

        }
    }

    /// <summary>
    /// Method to destroy the game object
    /// </summary>
    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    /// <summary>
    /// Method that is called on disable of the object
    /// </summary>
    private void OnDisable()
    {

        // Skipped while the application closes, so the game singletons are not touched during
        // shutdown.
        if (!Singleton.IsApplicationClosing)
        {
            if (GameManager.Player != null)
            {
                GameManager.Player.OnDeath -= DestroyGameObject;
            }

            GameManager.Instance.RemoveAlly(this);

            foreach (var item in GameManager.Instance.EnemiesInArena)
            {
                EnemyDeath.Instance.RemoveOndeathAction(item, RemoveFromPath);
            }
        }
    }

    /// <summary>
    /// Method to constantly run
    /// </summary>
    private void Update()
    {
        // Once no targets remain, every enemy that is active and not dying becomes a target. This
        // runs before the boss check, so targets refill even while stopped.
        if (MyPathing != null && MyPathing.targets.Count == 0)
        {
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath) && GameManager.Instance.EnemiesInArena[i].gameObject.activeSelf)
                {
                    MyPathing.targets.Add(GameManager.Instance.EnemiesInArena[i].transform);
                }
            }
        }

        // Returns before any timer counts down, so lifetime, cooldowns and the damage tint pause
        // while the boss talks.
        if (GameManager.Instance.BossIsTalking)
        {
            Stop();
            return;
        }

        AliveTimer -= Time.deltaTime;

        // Cooldowns stop counting once below zero, so they end slightly negative. For example,
        // 0.01 with a 0.016 frame ends at -0.006.
        if (SpecielAttackCooldown >= 0)
        {
            SpecielAttackCooldown -= Time.deltaTime;
        }

        if (AttackCooldown >= 0)
        {
            AttackCooldown -= Time.deltaTime;
        }

        if (AliveTimer <= 0)
        {
            // Pushing the timer to int.MaxValue keeps this branch from running again on later
            // frames.
            AliveTimer = int.MaxValue;
            health.TakeDamage(health.CurrentHealth);
            MachineInstance.ChangeState(AllyDeath.Instance, this);
        }

        // TakeDamage sets redness to 0.1, so the damage material lasts about a tenth of a second.
        redness -= Time.deltaTime;

        if (redness <= 0)
        {
            spriteRenderer.material = NormalMaterial;
        }

        MachineInstance.ExecuteActiveStates(this);
    }

    /// <summary>
    /// Method for when the ally dies
    /// </summary>
    private void Death()
    {
        if (health.CurrentHealth <= 0)
        {
            HealthBar.gameObject.SetActive(false);
            MachineInstance.ChangeState<AllyDeath>(this);
        }
    }

    /// <summary>
    /// Method that is called when the object is destroyed
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();

        // Drops this transform from every enemy's target list, so no enemy keeps pathing to a
        // destroyed ally.
        if (!Singleton.IsApplicationClosing)
        {
            foreach (var item in GameManager.Instance.EnemiesInArena)
            {
                if (item.AIPath.targets.Contains(transform))
                {
                    item.AIPath.targets.Remove(transform);
                }
                
            }
        }
    }

    /// <summary>
    /// Method that is called when the ally takes damage
    /// </summary>
    /// <param name="points"></param>
    public void TakeDamage(float points)
    {
        // A shield absorbs one whole hit, whatever its size, and is then used up.
        if (IsShielded)
        {
            IsShielded = false;
            return;
        }

        // No damage is taken in the spawn state, at zero health, or for zero or negative points.
        // The label rounds to whole points, so 12.6 shows "- 13".
        if (ActiveState != AlllySpawn.Instance && health.CurrentHealth > 0 && points > 0)
        {
            HealthBar.Show();
            GameManager.ObjectBuilder.BuildFlyingLabelText(transform.position, "- " + points.ToString("0"), PlayerCasting.Instance.Damage);
            health.TakeDamage(points);
            redness = 0.1f;
            spriteRenderer.material = DamageMaterial;
        }
    }

    /// <summary>
    /// Method for when the ally heals
    /// </summary>
    /// <param name="points"></param>
    public void Heal(float points)
    {
        health.Heal(points);
    }

    /// <summary>
    /// Method when collider enter on another collider
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            // Touching the player freezes all movement; on exit only rotation stays frozen. This
            // keeps the ally in place while it is in contact with the player.
            RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
            Anim.SetFloat("Horizontal", 0f);
            Anim.SetFloat("Vertical", 0f);
        }
    }

    /// <summary>
    /// Method when collider moves away
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionExit2D(Collision2D collision)
    {
        if (collision.gameObject.GetComponent<Player>() != null)
        {
            RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    /// <summary>
    /// Method for disable interface, disables the spell object
    /// </summary>
    public void Disable()
    {
        // Returns the spell object to the pool instead of destroying it.
        UnityObjectPool.Despawn(SpellObject);
    }
}
