using DarkTonic.MasterAudio;
using Pathfinding;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemySlimeSpit", menuName = "States/EnemySlimeSpit", order = 1)]
public class EnemySlimeSpit : EnemyStates
{
    [SerializeField]
    private string stateName = "EnemySlimeSpit";
    [SerializeField]
    private Projectile spitPrefab;
    #region Properties

    //Static instance for singleton pattern
    public static EnemySlimeSpit Instance { get; private set; }

    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        // Durations are divided by animation speed, so at 2x speed a 1 s animation lasts 0.5 s.
        user.SpecielAttackTimer = user.MyInfo.SpecialAttackAnimationTime /user.AnimationSpeed;
        user.SpecielAttackDamageDelayTimer = user.MyInfo.SpecielAttackAnimationDamageDelay /user.AnimationSpeed;

        user.Anim.Play("AttackRight");
        user.AIPath.speed = 0;
        user.AIPath.canSearch = false;
        user.AIPath.canMove = false;

        user.Character.MoveAccel = user.MyInfo.MoveAccel;
        // Drifts toward the player at half speed while spitting, driven by Character rather than
        // AIPath.
        user.Character.MoveSpeed = user.MyInfo.MoveSpeed / 2;
        user.Character.FacingRight = user.transform.localScale.x > 0;
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        // With no player there is no direction or target, so the state stalls until a player
        // exists.
        if (!GameManager.Player)
            return;
        user.Character.MoveDirection = (GameManager.Player.transform.Pos2D() - user.transform.Pos2D());
        user.Character.Movement();
        // The attack timers stop decrementing once the attack timer goes negative, so they end up
        // just below zero; the immobilized timer runs down every frame.
        user.ImmobilizedTimer -= Time.deltaTime;
        if (user.SpecielAttackTimer >= 0)
        {
            user.SpecielAttackTimer -= Time.deltaTime;
            user.SpecielAttackDamageDelayTimer -= Time.deltaTime;
        }

        // CanAttack keeps this to one projectile per spit; it is assumed to be set again
        // elsewhere.
        if (user.SpecielAttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            user.CanAttack = false;
            MasterAudio.PlaySound("Bronze_Winged_Hermit_NA_1");
            Projectile temp = Instantiate(spitPrefab);
            temp.transform.position = user.transform.position;
            // Aims at the player's position at the moment of firing, not at user.Target.
            temp.TargetPos = GameManager.Player.transform.position;
            temp.Damage = user.MyInfo.SpecialDamage;
            temp.AliveTime = 5;
            temp.sender = user;
        }

        // Also waits for any immobilization to finish before resuming movement.
        if (user.SpecielAttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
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
        StateType = typeof(EnemySlimeSpit);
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
