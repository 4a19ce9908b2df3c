/*
 * Ally attack that grabs its current enemy. Registered under the AllyAttack type, it plays the
 * attack animation and drags user.Enemy toward the ally each frame while keeping it immobilized.
 * When the damage delay runs out it deals one damage to each enemy in range, and when the attack
 * time ends it returns to AllyMove.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CharybdisGrap", menuName = "States/CharybdisGrap", order = 1)]
public class CharybdisGrap : AllyStates {

    #region Variables
    public static CharybdisGrap Instance { get; private set; }

    [SerializeField] string stateName = "CharybdisGrap";
    #endregion

    #region State Methods
    const float moveSpeed = 1f;
    public override void Enter(Ally user)
    {
        user.Anim.Play("AttackRight");
        user.AttackTimer = user.MyInfo.AttackTime;
        user.AttackDamageDelayTimer = user.MyInfo.AttackDamageDelayTime;
    }

    public override void Execute(Ally user)
    {
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        float step = moveSpeed * Time.deltaTime;
        // Reset every frame, so the enemy's immobilized countdown only starts once the grab ends.
        user.Enemy.ImmobilizedTimer = 1.5f;
        // At 1 unit per second and 60 frames per second, the enemy moves about 0.017 units per
        // frame.
        user.Enemy.transform.position = Vector2.MoveTowards(user.Enemy.transform.position, user.transform.position, step);

        if (user.AttackDamageDelayTimer <= 0)
        {
            // CanAttack becomes false on the first damage pass, which limits damage to one pass
            // per entry; Exit sets it back.
            if (user.CanAttack)
            {
                user.CanAttack = false;
                for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
                {
                    if (Vector2.Distance(GameManager.Instance.EnemiesInArena[i].transform.position, user.transform.position) <= user.MyInfo.AttackRange)
                    {
                        user.CanAttack = false;
                        user.SpellObject.DamageEnemy(GameManager.Instance.EnemiesInArena[i], 1);
                    }
                }
            }
        }

        if (user.AttackTimer <= 0)
        {
            user.MachineInstance.ChangeState<AllyMove>(user);
        }
    }

    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        user.AttackCooldown = user.MyInfo.TimeBetweenAttacks;
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        // Death and respawn may interrupt the attack; any other state waits for the attack time to
        // end.
        if(targetState == AllyDeath.Instance || targetState == AlllySpawn.Instance)
        {
            return true;
        }

        return user.AttackTimer <= 0;
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(AllyAttack);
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
    #endregion
}
