using System.Collections.ObjectModel;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemySpawning", menuName = "States/EnemySpawning", order = 1)]
public class EnemySpawning : EnemyStates
{
    [SerializeField]
    private string stateName = "EnemySpawning";
    [SerializeField]
    private float immobalizedTime;
    [SerializeField]
    private EnemySpawnFade enemySpawnPrefab;
    #region Properties

    //Static instance for singleton pattern
    public static EnemySpawning Instance { get; private set; }
    #endregion

    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        // The spawn effect is pooled and parented to the enemy below, so it follows the enemy's
        // movement.
        EnemySpawnFade temp = UnityObjectPool.Spawn(enemySpawnPrefab);
        temp.Init(user);
        temp.Timer = immobalizedTime;
        Animator anim = temp.GetComponent<Animator>();
        // Scales the animation to fit immobalizedTime exactly; zero here divides by zero.
        anim.speed = 1 / immobalizedTime;
        anim.transform.SetParent(user.transform);

        user.ImmobilizedTimer = immobalizedTime;
        FadeIn fin = user.GetComponent<FadeIn>();
        fin.Timer = immobalizedTime;
        fin.enabled = true;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        // Heals only the missing amount, leaving the enemy at full health.
        user.Heal(user.MaxHealth - user.CurrentHealth);
        user.EnemyHealthbar.gameObject.SetActive(true);
        user.AIPath.speed = 0;

        //Reset states at spawn
        ReadOnlyCollection<StateGeneric<Enemy>> allowedStates = user.MachineInstance.AllowedStates;
        ReadOnlyCollection<IAdditiveState<Enemy>> additiveStates = user.MachineInstance.AdditiveStates;
        for (int i = 0; i < allowedStates.Count; i++)
        {
            ((EnemyStates)allowedStates[i]).ResetValues();
        }
        for (int i = 0; i < additiveStates.Count; i++)
        {
            ((EnemyStates)additiveStates[i]).ResetValues();
        }
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        if(user.ImmobilizedTimer <= 0)
        {
            // RedMistRaven keeps MyFocus disabled.
            if (user.TargetMachine != MachineMarker.RedMistRaven)
            {
                user.MyFocus.enabled = true;
            }
            // Changes state before activating the additive states, so targeting first runs with
            // Movement as the active state.
            user.MachineInstance.ChangeState<EnemyMovement>(user);
            user.MachineInstance.ActivateAdditiveState<EnemyTargeting>(user);
            user.MachineInstance.ActivateAdditiveState<EnemySlimeSpitActivator>(user);
        }
    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Re-entering spawning is always allowed; anything else waits for the spawn timer.
        if (targetState == this)
        {
            return true;
        }
        return user.ImmobilizedTimer <= 0;
    }

    /// <summary>
    /// Set the type for the state
    /// </summary>
    public override void SetStateType()
    {
        StateType = typeof(EnemySpawning);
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
