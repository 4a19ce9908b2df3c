/*
 * Adds a damage-over-time burn that runs alongside an enemy's main state. Enter places a heat wave
 * effect on the enemy for the length of the burn. Execute deals fire damage each time the tick
 * timer drops below zero, then counts both timers down and deactivates itself once the burn time
 * is spent. On exit, a surviving enemy receives a lingering burn status effect.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "EnemyHeatBurn", menuName = "States/EnemyHeatBurn", order = 1)]
public class EnemyHeatBurn : EnemyStates, IAdditiveState<Enemy>
{
    private float maxTickRate;
    private SpellElement[] elements = new SpellElement[] { SpellElement.Fire };
    public float HeatDamage { get; set; }
    [SerializeField] private string stateName = "EnemyHeatBurn";
    [SerializeField] private ArchSpellEffectDestructer HeatWaveEffectPrefab;
    [SerializeField] private BurnStatusEffect burnStatusEffect;
    public StatusEffect CurrentEffect { get; set; }

    public static EnemyHeatBurn Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        ArchSpellEffectDestructer ased = Instantiate(HeatWaveEffectPrefab);
        ased.Init(user.HeatWaveBurnTimer);
        ased.transform.SetParent(user.transform);
        ased.transform.position = new Vector3(user.transform.position.x, user.transform.position.y);
    }

    public override void Execute(Enemy user)
    {
        // The tick timer is reset to its maximum after each hit, so with a maximum of 0.5 damage
        // lands about every half second; the first hit comes only once the timer is already
        // negative.
        if (user.CurrentHeatWaveTimer < 0)
        {
            user.CurrentHeatWaveTimer = user.MaxCurrentHeatWaveTimer;
            user.TakeDamage(HeatDamage, elements, SpellType.None, false);
        }
        user.CurrentHeatWaveTimer -= Time.deltaTime;
        user.HeatWaveBurnTimer -= Time.deltaTime;

        // This uses a strict below-zero check, while IsReadyToExit also accepts exactly zero.
        if (user.HeatWaveBurnTimer < 0)
        {
            user.MachineInstance.DeactivateAdditiveState(user, this);
        }
    }

    public override void Exit(Enemy user)
    {
        if (user.CurrentHealth > 0)
        {
            // The effect is created as a child with worldPositionStays false, so it keeps the
            // prefab's local offset; a dead enemy gets none.
            user.CurrentEffect = Instantiate(burnStatusEffect);
            user.CurrentEffect.transform.SetParent(user.transform, false);
            user.CurrentEffect.Init(null, user, 0, 0, 0, null, false, false);
        }
        
        base.Exit(user);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if (targetState == EnemyDeath.Instance)
        {
            return true;
        }
        if (user.HeatWaveBurnTimer <= 0)
        {
            return true;
        }
        return false;
    }

    public override void SetStateType()
    {
        StateType = typeof(EnemyHeatBurn);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;

        return Instance;
    }
}
