/*
 * Additive blood damage over time. Enter attaches a visual effect, and Execute deals Blood damage
 * and spawns a pool each time user.CurrentHeatWaveTimer drops below zero. When
 * user.HeatWaveBurnTimer runs out, the state removes itself. These timers are the same fields
 * EnemyBloom uses.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyBloodPool", menuName = "States/EnemyBloodPool", order = 1)]
public class EnemyBloodPool : EnemyStates, IAdditiveState<Enemy>
{
    public static EnemyBloodPool Instance { get; private set; }
    [SerializeField] private string stateName = "EnemyBloodPool";
    [SerializeField] private ArchSpellEffectDestructer BloodPoolEffectPrefab;
    [SerializeField] private BloodPoolRandomizer pooltatusEffect;
    SpellElement[] elements = new SpellElement[] { SpellElement.Blood };
    public float BloodDamage { get; set; }
    private float maxTickRate = 0.0f;

    public override void Enter(Enemy user)
    {
        ArchSpellEffectDestructer go = Instantiate(BloodPoolEffectPrefab);
        // The effect is given the remaining burn time and parented so it follows the enemy.
        go.Init(user.HeatWaveBurnTimer);
        go.transform.SetParent(user.transform);
        go.transform.position = new Vector3(user.transform.position.x, user.transform.position.y);
    }

    public override void Execute(Enemy user)
    {
        // With MaxCurrentHeatWaveTimer 0.5 and HeatWaveBurnTimer 3, a tick lands roughly every
        // half second, about six times in all.
        if (user.CurrentHeatWaveTimer < 0.0f)
        {
            user.CurrentHeatWaveTimer = user.MaxCurrentHeatWaveTimer;
            user.TakeDamage(BloodDamage, elements);
            BloodPoolRandomizer pool = Instantiate(pooltatusEffect);
            pool.Init(user.transform.position);
        }
        user.CurrentHeatWaveTimer -= Time.deltaTime;
        user.HeatWaveBurnTimer -= Time.deltaTime;

        if (user.HeatWaveBurnTimer < 0.0f)
        {
            user.MachineInstance.DeactivateAdditiveState(user, this);
        }
    }
    public override void Exit(Enemy user)
    {
        base.Exit(user);
    }
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Never blocks a transition.
        return true;
    }
    public override void SetStateType()
    {
        StateType = typeof(EnemyBloodPool);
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
