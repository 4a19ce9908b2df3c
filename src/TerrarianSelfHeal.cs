/*
 * Additive self-heal for the transformed Terrarian. On entry it heals 150 and starts counting hits
 * taken. While the boss is not talking, it heals a fixed amount every half second. On the fourth
 * hit that leaves the boss alive, it unhooks itself and deactivates the state.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianSelfHeal", menuName = "States/TerrarianSelfHeal", order = 1)]
public class TerrarianSelfHeal : EnemyStates, IAdditiveState<Enemy>
{
    [SerializeField]
    private string stateName = "TerrarianSelfHeal";
    [SerializeField]
    private int healthRegainForEachSecond = 8;
    /// <summary>
    /// The hit count and heal timer live on the shared asset, so enemies using this state at the
    /// same time share them.
    /// </summary>
    [System.NonSerialized]
    private int hitCount;
    [System.NonSerialized]
    private float timer;

    public static TerrarianSelfHeal Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        hitCount = 0;
        timer = 0.5f;
        user.Heal(150f);
        // This subscription is removed only by the fourth-hit branch. Exit does not remove it.
        user.OnDamageTaken += new System.EventHandler<CustomEventArgs>(HitCount);
    }

    private void HitCount(object sender, CustomEventArgs e)
    {
        // Hits that kill the boss do not count toward the four.
        if (e.TargetSender.CurrentHealth > 0f) 
        {
            hitCount++;
            if (hitCount == 4)
            {
                // A new delegate still unsubscribes the earlier one, because delegate equality
                // compares target and method.
                e.TargetSender.OnDamageTaken -= new System.EventHandler<CustomEventArgs>(HitCount);
                e.TargetSender.MachineInstance.DeactivateAdditiveState(e.TargetSender, this);
            }
        }
    }

    public override void Execute(Enemy user)
    {
        if (!GameManager.Instance.BossIsTalking)
        {
            timer -= Time.deltaTime;
            if (timer <= 0f)
            {
                // Healing happens every 0.5 seconds, so the default of 8 gives 16 health per
                // second, not 8.
                timer = 0.5f;
                user.Heal(healthRegainForEachSecond);
            }
        }
    }

    public override void Exit(Enemy user)
    {
        
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(TerrarianSelfHeal);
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
