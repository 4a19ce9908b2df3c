using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "FlameServantSpecial", menuName = "States/FlameServantSpecial", order = 1)]
public class FlameServantSpecial : EnemySpecialAttack
{


    [SerializeField]
    private SpellCast fireNova;
    #region Properties

    //Static instance for singleton pattern
    public static new FlameServantSpecial Instance { get; private set; }
    #endregion
    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L2_SA_Loop"))
        {
            MasterAudio.PlaySound("Flame_Servant_L2_SA_Loop");
        }
        // Cast once on entry, centred on the enemy and without a parent transform.
        fireNova.CastSpell(user.transform.position, Vector2.zero, user, null, true);
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;

        if (user.SpecielAttackTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }

    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Stun and death always interrupt; any other exit is allowed only after the timer ends.
        if(targetState == EnemyStunned.Instance || targetState == EnemyDeath.Instance)
        {
            MasterAudio.StopAllOfSound("Flame_Servant_L2_SA_Loop");
            return true;
        }
        // Runs on every exit query, even a refused one, so the looping sound stops as soon as any
        // change is attempted.
        if (MasterAudio.IsSoundGroupPlaying("Flame_Servant_L2_SA_Loop"))
        {
            MasterAudio.StopAllOfSound("Flame_Servant_L2_SA_Loop");
        }
        return user.SpecielAttackTimer <= 0;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
