/*
 * Additive targeting state for allies. It picks a target position and, when cooldowns allow,
 * switches the ally's main state to an attack. Its full logic runs only while the active state is
 * AllyMove, except that allies on the Cherufe machine also retarget and attack from any other
 * active state. Cherufe allies aim at the last enemy in the arena list and attack as soon as their
 * cooldown ends, with no range test. Other allies aim at the nearest live enemy and check that
 * distance against their special and normal attack ranges. When the enemy list is empty, the
 * target falls back to the player's position.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AllyTargeting", menuName = "States/AllyTargeting", order = 1)]
public class AllyTargeting : AllyStates, IAdditiveState<Ally>
{
    public static AllyTargeting Instance { get; private set; }

    [SerializeField] private string stateName = "AllyTargeting";
    /// <summary>
    /// The main targeting branch runs only while the ally's active state has this type.
    /// </summary>
    private System.Type neededTypeForChange = typeof(AllyMove);

    public override void Enter(Ally user)
    {
        user.CanAttack = true;
    }

    public override void Execute(Ally user)
    {
        if (user.ActiveState.StateType == neededTypeForChange && !Singleton.IsApplicationClosing)
        {
            float distence;
            // minDist stays at infinity when no live enemy exists, so neither range check below
            // can pass.
            float minDist = float.PositiveInfinity;
            if (user.TargetMachine == MachineMarker.Cherufe)
            {
                // There is no distance test here: each later live enemy overwrites Target, so the
                // last live one in the list wins.
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
                {
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath))
                    {
                        user.Target = UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform.Pos2D();
                    }
                }
                // This attacks regardless of range once the cooldown is over and the list holds at
                // least one entry, whatever that entry's state.
                if (user.AttackCooldown <= 0 && UnitySingleton<GameManager>.Instance.EnemiesInArena.Count != 0)
                {
                    user.MachineInstance.ChangeState<AllyAttack>(user);
                }
                if(UnitySingleton<GameManager>.Instance.EnemiesInArena.Count == 0)
                {
                    user.Target = GameManager.Player.transform.Pos2D();
                }
                
            }
            else
            {
                // Nearest-enemy search, e.g. live enemies at distances 4 and 2.5 leave minDist =
                // 2.5, with the second enemy as both Target and Enemy.
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
                {
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath))
                    {
                        distence = Vector2.Distance(user.transform.Pos2D(), UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform.Pos2D());

                        if (distence < minDist)
                        {
                            minDist = distence;
                            user.Target = UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform.Pos2D();
                            user.Enemy = UnitySingleton<GameManager>.Instance.EnemiesInArena[i];
                        }
                    }
                }
                // An empty list sends Target to the player. A list holding only dead enemies
                // leaves Target at its previous value.
                if (UnitySingleton<GameManager>.Instance.EnemiesInArena.Count == 0 && GameManager.Player != null)
                {
                    user.Target = GameManager.Player.transform.Pos2D();
                }
                // The special attack wins over the normal attack when both are in range and off
                // cooldown.
                if (user.MyInfo.HasSpeciel && minDist <= user.MyInfo.SpecielAttackRange && user.SpecielAttackCooldown <= 0)
                {
                    user.MachineInstance.ChangeState<AllySpecielAttack>(user);
                }
                else if (minDist <= user.MyInfo.AttackRange && user.AttackCooldown <= 0)
                {
                    user.MachineInstance.ChangeState<AllyAttack>(user);
                }
            }
        }
        else if (!Singleton.IsApplicationClosing && user.TargetMachine == MachineMarker.Cherufe)
        {
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
            {
                user.Target = UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform.Pos2D();
            }
            if (user.AttackCooldown <= 0 && UnitySingleton<GameManager>.Instance.EnemiesInArena.Count != 0)
            {
                user.MachineInstance.ChangeState<AllyAttack>(user);
            }
            if(UnitySingleton<GameManager>.Instance.EnemiesInArena.Count == 0)
            {
                user.Target = GameManager.Player.transform.Pos2D();
            }
        }
    }

    public override void Exit(Ally user)
    {
        base.Exit(user);
    }
    public override bool IsReadyToExit(Ally user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(AllyTargeting);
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
