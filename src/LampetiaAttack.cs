/*
 * Ranged attack state for an ally. Enter plays the attack animation, freezes the rigidbody and
 * loads the attack and damage-delay timers from MyInfo. When the delay expires, Execute turns the
 * ally toward its target and fires one fire projectile at it, then moves on to AllyMove once the
 * attack timer ends. Exit re-arms CanAttack, goes back to freezing only rotation and starts the
 * attack cooldown. StateType reports this state as AllyAttack.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu (fileName ="LampetiaAttack", menuName ="States/LampetiaAttack", order =1)]
public class LampetiaAttack : AllyStates
{
    public static LampetiaAttack Instance { get; private set; }
    [SerializeField]
    private Projectile lampetiaProj;
    [SerializeField]
    private string stateName = "LampetiaAttack";

    #region states
    public override void Enter(Ally user)
    {
        user.Anim.Play("AttackRight");
        // FreezeAll holds the ally in place for the whole attack, and Exit puts back
        // FreezeRotation.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        user.AttackTimer = user.MyInfo.AttackTime;
        user.AttackDamageDelayTimer = user.MyInfo.AttackDamageDelayTime;
    }
    public override void Execute(Ally user)
    {
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        if (user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // Facing is set by the sign of localScale.x. A target at exactly the same x counts as
            // being to the right.
            if (user.Target.x >= user.transform.position.x)
            {
                //face right
                var tempscale = user.transform.localScale;
                tempscale.x = 1f;
                user.transform.localScale = tempscale;
            }
            else
            {
                //face left
                var tempscale = user.transform.localScale;
                tempscale.x = -1f;
                user.transform.localScale = tempscale;
            }
            user.CanAttack = false;
            // The projectile is made once per entry, because CanAttack is cleared just above and
            // only set again in Exit.
            var attackscore = Instantiate(lampetiaProj);
            attackscore.Caster = user;
            attackscore.transform.position = user.transform.position;
            attackscore.TargetPos = user.Target;
            bool isCrit = false;
            // The float from PlayerDamage is cut to an int, so 12.8 becomes 12. The crit flag it
            // fills is not used here.
            attackscore.Damage = (int)user.MyInfo.PlayerDamage(ref isCrit);
            attackscore.AliveTime = 5.0f;
            attackscore.detectAlly = true;
            attackscore.spellElement = new SpellElement[]
            {
                SpellElement.Fire
            };
            attackscore.SpellObject = user.SpellObject;
            if (MasterAudio.IsSoundGroupPlaying("Angel_Damage_1") == false)
            {
                MasterAudio.PlaySound("Angel_Damage_1");
            }
        }
        if (user.AttackTimer <= 0)
        {
            // Only the attack timer is checked here. Allies have no immobilize gate like the one
            // in the enemy states.
            user.MachineInstance.ChangeState<AllyMove>(user);
        }
    }


    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        user.AttackCooldown = user.MyInfo.TimeBetweenAttacks;
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        // Death and respawn can interrupt at any time. Any other change waits for the attack
        // timer.
        if (targetState == AllyDeath.Instance || targetState == AlllySpawn.Instance)
        {
            return true;
        }
        return user.AttackTimer <= 0;
    }
    #endregion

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
}
