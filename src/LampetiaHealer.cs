/*
 * Healing state for an ally. After the special damage delay expires, it uses a health potion from
 * PlayerInfo, heals the player by 20 and plays a heal sound, once per entry. When the special
 * timer ends it moves on to AllyMove. Exit re-arms CanAttack and starts the special cooldown, and
 * StateType reports AllySpecielAttack.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu (fileName ="LampetiaHealer", menuName ="States/LampetiaHealer", order =1)]
public class LampetiaHealer : AllyStates
{
    public static LampetiaHealer Instance { get; private set; }
    [SerializeField]
    private string stateName = "LampetiaHealer";

    #region states
    public override void Enter(Ally user)
    {
        user.Anim.Play("Heal");
        user.SpecielAttackTimer = user.MyInfo.SpecielAttackTime;
        user.SpecielAttackDamageDelayTimer = user.MyInfo.SpecielAttackDamageDelayTime;
    }
    public override void Execute(Ally user)
    {
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;

        if (user.SpecielAttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // Latched so that only one potion is used per entry, even though Execute runs every
            // frame.
            user.CanAttack = false;
            PlayerInfo.Instance.ConsumeHealthPot();
            // The heal is a fixed 20 and is not read from MyInfo.
            GameManager.Player.Heal(20);
            if (MasterAudio.IsSoundGroupPlaying("Angel_Heal_1") == false)
            {
                MasterAudio.PlaySound("Angel_Heal_1");
            }
        }
        if (user.SpecielAttackTimer <= 0)
        {
            user.MachineInstance.ChangeState<AllyMove>(user);
        }
    }


    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        user.SpecielAttackCooldown = user.MyInfo.TimeBetweenSpeciels;
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        // Death and respawn can interrupt at any time. Otherwise the ally stays until the special
        // timer ends.
        if (targetState == AllyDeath.Instance || targetState == AlllySpawn.Instance)
        {
            return true;
        }
        return user.SpecielAttackTimer <= 0;
    }
    #endregion

    public override void SetStateType()
    {
        StateType = typeof(AllySpecielAttack);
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
