using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemySlimeSpitActivator", menuName = "States/EnemySlimeSpitActivator", order = 1)]
public class EnemySlimeSpitActivator : EnemyStates, IAdditiveState<Enemy>
{
    [SerializeField]
    private string stateName = "EnemySlimeSpitActivator";
    /// <summary>
    /// Probability checked on each 0.8 s roll; 0.01 gives about one spit every 80 s on average.
    /// </summary>
    [SerializeField]
    [Range(0f, 1f)]
    private float chance = 0.01f;
    /// <summary>
    /// Per-enemy roll countdown; entries are removed on death through OnDeath.
    /// </summary>
    private Dictionary<Enemy, float> timers = new Dictionary<Enemy, float>();


    #region Properties

    //Static instance for singleton pattern
    public static EnemySlimeSpitActivator Instance { get; private set; }
    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        
        if (!timers.ContainsKey(user))
        {
            // Seeds from the current special attack timer, falling back to the 0.8 s roll when it is
            // zero or negative, since Execute only counts down positive values.
            timers.Add(user, user.SpecielAttackTimer > 0 ? user.SpecielAttackTimer : .8f);
        }
        // Registered again on every Enter.
        EnemyDeath.Instance.AddOnDeathEnter(user, OnDeath);
    }

    void OnDeath(Enemy obj)
    {
        timers.Remove(obj);
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        
        // Recreates the countdown for an enemy whose entry was removed by OnDeath.
        if (!timers.ContainsKey(user))
        {
            timers.Add(user, .8f);
        }

        // A non-positive countdown never gets decremented, so rolling stops for that enemy until
        // it is reset.
        if (timers[user] > 0)
        {
            timers[user] -= Time.deltaTime;
            if (timers[user] <= 0)
            {
                if (chance >= Random.value && user.ImmobilizedTimer<=0)
                {
                    user.MachineInstance.ChangeState(EnemySlimeSpit.Instance,user);
                    // Waits out the spit's own duration before rolling again.
                    timers[user] = user.SpecielAttackTimer;
                }
                else
                {
                    timers[user] = .8f;
                }
            }
        }

    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {

    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    /// <summary>
    /// Set the type for the state
    /// </summary>
    public override void SetStateType()
    {
        StateType = typeof(EnemySlimeSpitActivator);
    }

    /// <summary>
    /// Set the name for the state, calls every time State created
    /// </summary>
    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
