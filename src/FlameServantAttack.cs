/*
 * Runs a ranged enemy attack. Enter plays the attack sound if it is not already playing and starts
 * the attack animation. Each frame, Execute counts down the attack and damage-delay timers, turns
 * the sprite toward the target, and fires one fireball once the delay has run out. When the attack
 * timer ends, it hands off to movement or the rooted state.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "FlameServantAttack", menuName = "States/FlameServantAttack", order = 1)]
public class FlameServantAttack : EnemyAttack
{

    [SerializeField]
    private Projectile fireball;

    #region Properties

    //Static instance for singleton pattern
    public static new FlameServantAttack Instance { get; private set; }

    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L2_NA_2"))
        {
            MasterAudio.PlaySound("Flame_Servant_L2_NA_2");
        }
        user.Anim.Play("AttackRight");
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        // A target at exactly the same x counts as right and gets scale x 1. Y and z scale are
        // kept.
        if (user.Target.x >= user.transform.position.x)
        {
            user.transform.localScale = new Vector3(1f, user.transform.localScale.y, user.transform.localScale.z);
        }
        else
        {
            user.transform.localScale = new Vector3(-1f, user.transform.localScale.y, user.transform.localScale.z);
        }

        if (user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // Clearing CanAttack before spawning makes later frames skip this block, so only one
            // fireball is fired per attack.
            user.CanAttack = false;
            Projectile temp = Instantiate(fireball);
            temp.transform.position = user.transform.position;
            // The projectile aims at the target position read on the spawn frame.
            temp.TargetPos = user.Target;
            temp.Damage = user.MyInfo.AttackDamage;
            temp.AliveTime = 5;
            temp.sender = user;
        }
        
        // ImmobilizedTimer is not counted down here, so an enemy still immobilized when the attack
        // ends goes to EnemyRooted instead of moving.
        if (user.AttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        else if(user.AttackTimer <= 0 && user.ImmobilizedTimer > 0)
        {
            user.MachineInstance.ChangeState(EnemyRooted.Instance, user);
        }

    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        // Fills this class's own static Instance, which the "new" modifier keeps separate from
        // EnemyAttack's.
        Instance = this;
        return Instance;
    }
    #endregion
}
