/*
 * Ally attack that throws a fireball. Enter freezes the ally and starts its timers, and Execute
 * counts them down. When the damage delay runs out, the ally turns toward its target and spawns
 * one configured projectile, and when the attack time ends it returns to AllyMove. Exit unfreezes
 * movement apart from rotation and starts the attack cooldown.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CherufeFireBall", menuName = "States/CherufeFireBall", order = 1)]
public class CherufeFireBall : AllyStates {

    #region Variables
    public static CherufeFireBall Instance { get; private set; }
    [SerializeField] string stateName = "CherufeFireBall";
    [SerializeField] Projectile fireball;
    #endregion

    #region State Methods
    public override void Enter(Ally user)
    {
        user.Anim.Play("AttackRight");
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        user.AttackTimer = user.MyInfo.AttackTime;
        user.AttackDamageDelayTimer = user.MyInfo.AttackDamageDelayTime;
    }

    public override void Execute(Ally user)
    {
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        if (user.AttackDamageDelayTimer <= 0)
        {
            if (user.CanAttack)
            {
                // A target at or to the right of the ally gives scale x 1; a target to the left
                // gives -1.
                if (user.Target.x >= user.transform.position.x)
                {
                    Vector3 dir = user.transform.localScale;
                    dir.x = 1;
                    user.transform.localScale = dir;
                }
                else
                {
                    Vector3 dir = user.transform.localScale;
                    dir.x = -1;
                    user.transform.localScale = dir;
                }

                // Cleared before spawning, so only one fireball is made per entry until Exit sets
                // it back.
                user.CanAttack = false;
                Projectile fireballObject = Instantiate(fireball);
                fireballObject.Caster = user;
                fireballObject.transform.position = user.transform.position;
                fireballObject.TargetPos = user.Target;
                bool throaway = false;
                // The damage is cast to int, which drops any fraction (7.9 becomes 7); the ref
                // flag's value is not used here.
                fireballObject.Damage = (int)user.MyInfo.PlayerDamage(ref throaway);
                fireballObject.AliveTime = 5;
                // The projectile also gets the fire element, a 5 second lifetime and the ally's
                // SpellObject.
                fireballObject.detectAlly = true;
                fireballObject.spellElement = new SpellElement[1] { SpellElement.Fire };
                fireballObject.SpellObject = user.SpellObject;
                // The sound starts only if its group is not already playing, so quick throws do
                // not stack it.
                if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Fire_Salamander_1"))
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound("Fire_Salamander_1");
                }
            }
        }

        if(user.AttackTimer <= 0)
        {
            user.MachineInstance.ChangeState<AllyMove>(user);
        }
    }

    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        // Enter froze every axis; this frees position again and keeps rotation frozen.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        user.AttackCooldown = user.MyInfo.TimeBetweenAttacks;
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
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
