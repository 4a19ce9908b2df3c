/*
 * Additive earth damage over time, driven by the same user.CurrentHeatWaveTimer and
 * user.HeatWaveBurnTimer fields as EnemyBloodPool. Each time the tick timer drops below zero, it
 * resets and BloomDamage is dealt. Once the burn timer is spent, the state deactivates itself.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyBloom", menuName = "States/EnemyBloom", order = 1)]
public class EnemyBloom : EnemyStates, IAdditiveState<Enemy>
{
    public static EnemyBloom Instance { get; private set; }
    [SerializeField] private string stateName = "EnemyBloom";
    [SerializeField] private ArchSpellEffectDestructer bloomEffectPrefab;
    SpellElement[] elements = new SpellElement[] { SpellElement.Earth };
    public float BloomDamage { get; set; }
    private float maxTickRate = 0.0f;

    public override void Enter(Enemy user)
    {
        ArchSpellEffectDestructer go = Instantiate(bloomEffectPrefab);
        // The attached effect receives the remaining burn time and is parented to the enemy so it
        // moves with it.
        go.Init(user.HeatWaveBurnTimer);
        go.transform.SetParent(user.transform);
        go.transform.position = new Vector3(user.transform.position.x, user.transform.position.y);
    }

    public override void Execute(Enemy user)
    {
        if (user.CurrentHeatWaveTimer < 0.0f)
        {
            user.CurrentHeatWaveTimer = user.MaxCurrentHeatWaveTimer;
            user.TakeDamage(BloomDamage, elements);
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
        // Only death can cut the bloom short; any other transition waits until the burn timer
        // reaches zero.
        if (targetState == EnemyDeath.Instance)
        {
            return true;
        }
        return user.HeatWaveBurnTimer <= 0.0f;
    }
    public override void SetStateType()
    {
        StateType = typeof(EnemyBloom);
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
