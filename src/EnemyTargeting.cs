using UnityEngine;
using System.Linq;


[CreateAssetMenu(fileName = "EnemyTargeting", menuName = "States/EnemyTargeting", order = 1)]
public class EnemyTargeting : EnemyStates, IAdditiveState<Enemy>
{

    [SerializeField]
    private string stateName = "EnemyTargeting";
    /// <summary>
    /// Attack checks run only when the active state is exactly EnemyMovement, not a subclass.
    /// </summary>
    protected System.Type requiredStateForChangeToAttack = typeof(EnemyMovement);
    #region Properties

    //Static instance for singleton pattern
    public static EnemyTargeting Instance { get; private set; }
    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        //True if there is no Ally in Arena.
        if (GameManager.Player && UnitySingleton<GameManager>.Instance.AlliesInArena.Count == 0)
        {
            // With no allies present, the player is always the target, even outside Movement.
            user.Target = GameManager.Player.transform.Pos2D();

            //If enemy state is Movement, it means it have no target to attack.
            if (user.ActiveState.StateType == requiredStateForChangeToAttack)
            {
                float distFromTarget = Vector2.Distance(user.transform.Pos2D(), user.Target);
                //If target is too close to do a Special attack, then do a Special Attack
                if (user.MyInfo.HasSpecialAttack && user.TimerBetweenSpecials <= 0 && distFromTarget <= user.MyInfo.SpecialAttackRange)
                {
                    user.MachineInstance.ChangeState<EnemySpecialAttack>(user);
                    return;
                }

                //If target is too close to do a Attack, then do a Attack
                if (distFromTarget <= user.MyInfo.AttackRange && user.TimerBetweenAttacks <= 0)
                {
                    // Venus has to come out of hiding before it attacks.
                    if (user.TargetMachine == MachineMarker.Venus)
                    {
                        user.Anim.Play("Venus_Unhide");
                    }
                    user.MachineInstance.ChangeState<EnemyAttack>(user);
                    return;
                }
            }
        }
        //True if there is any Ally in Arena.
        else if(GameManager.Player && user.ActiveState.StateType == requiredStateForChangeToAttack)
        {
            // Starts with the player, then switches to any ally that is strictly closer; a tie
            // keeps the earlier choice.
            user.Target = GameManager.Player.transform.Pos2D();
            float dist = 0; 
            float targetDist = Vector2.Distance(user.transform.Pos2D(), user.Target);
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
            {
                // ElementAt on a collection that isn't a list may walk from the start each time,
                // which makes this loop quadratic in the number of allies.
                dist = Vector2.Distance(user.transform.Pos2D(), UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).transform.Pos2D());
                if (dist < targetDist)
                {
                    targetDist = dist;
                    user.Target = UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).transform.Pos2D();
                }
            }

            //If target is too close to do a Special attack, then do a Special Attack
            if (user.MyInfo.HasSpecialAttack && user.TimerBetweenSpecials <= 0 && targetDist <= user.MyInfo.SpecialAttackRange)
            {
                user.MachineInstance.ChangeState<EnemySpecialAttack>(user);
                return;
            }

            //If target is too close to do a Attack, then do a Attack
            if (targetDist <= user.MyInfo.AttackRange && user.TimerBetweenAttacks <= 0)
            {
                user.MachineInstance.ChangeState<EnemyAttack>(user);
                return;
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
        StateType = typeof(EnemyTargeting);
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
