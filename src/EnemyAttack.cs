/*
 * Handles an enemy's melee attack. Enter plays the attack animation, freezes the rigidbody and
 * plays a sound chosen by enemy type. Execute counts down timers stored on the enemy and, once the
 * damage delay has elapsed, damages the player and each ally in range once. It then returns to
 * movement, or defers to the reference state while the enemy is immobilized. Exit rearms CanAttack
 * and resets the timers for the next attack, and IsReadyToExit holds the state until the swing
 * ends unless an interrupting, death or spawning state is requested.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;
using Object = UnityEngine.Object;

[RequireState(typeof(EnemyTargeting))]
[CreateAssetMenu(fileName = "EnemyAttack", menuName = "States/EnemyAttack", order = 1)]
public class EnemyAttack : EnemyStates
{
    [SerializeField]
    private string stateName = "EnemyAttack";
    private bool hitEyeForAnEye;
    
    public static EnemyAttack Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.Anim.Play("AttackRight");
        // FreezeAll stops movement and rotation during the swing; Exit restores rotation-only
        // freezing.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;

        switch (user.TargetMachine)
        {
            case MachineMarker.WildHunt:
                MasterAudio.PlaySound("Lost_Soul_SA_1");
                break;
            
            case MachineMarker.Venus:
                MasterAudio.PlaySound("Venus_NA_1");
                // Venus also drops its immunity and re-enables its collider, so it can be hit
                // while attacking.
                user.ImmuneTimer = 0;
                user.Collider2D.enabled = true;
                break;

            case MachineMarker.Bluecap:
                MasterAudio.PlaySound("Bluecap_NA_1");
                break;

            case MachineMarker.Charybdis:
                // Charybdis attacks without a sound.
                break;

            case MachineMarker.YoungHafgufa:
                MasterAudio.PlaySound("Young_Hafgufa_NA_1");
                break;

            case MachineMarker.CoralTrickster:
                MasterAudio.PlaySound("Coral_Trickster_NA_1");
                break;

            case MachineMarker.EarthGolem:
                MasterAudio.PlaySound("Land_Wight_NA_1");
                break;

            case MachineMarker.FlameServant1:
                // For this type the sound starts only when its group is not already playing, so
                // overlapping attacks do not stack it.
                if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L1_NA_1"))
                {
                    MasterAudio.PlaySound("Flame_Servant_L1_NA_1");
                }
                break;

            case MachineMarker.FlameServant2:
                MasterAudio.PlaySound("Flame_Servant_L2_NA_2");
                break;

            case MachineMarker.FlameServant3:
                if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L3_NA_1"))
                {
                    MasterAudio.PlaySound("Flame_Servant_L3_NA_1");
                }
                break;

            case MachineMarker.GhoulTree:
                MasterAudio.PlaySound("Ghoul_Tree_NA_1");
                break;

            case MachineMarker.Graven:
                MasterAudio.PlaySound("Graven_NA_1");
                break;

            case MachineMarker.Jotunn:
                MasterAudio.PlaySound("Frost_Giant_NA_1");
                break;

            case MachineMarker.Medusozoa:
                MasterAudio.PlaySound("Medusa_NA_1");
                break;

            case MachineMarker.PolarChameleon:
                if (!MasterAudio.IsSoundGroupPlaying("Polar_Chameleon_NA_1"))
                {
                    MasterAudio.PlaySound("Polar_Chameleon_NA_1");
                }
                break;

            case MachineMarker.Surtr:
                MasterAudio.PlaySound("Surtr_Pyromancer_NA_1");
                break;

            case MachineMarker.EarthImp:
                MasterAudio.PlaySound("Bronze_Winged_Hermit_NA_1");
                break;
            
            case MachineMarker.EarthSlime:
                MasterAudio.PlaySound("Obsidian_Ooze_NA_1");
                break;
            
            case MachineMarker.Gullinbursti:
                MasterAudio.PlaySound("Golden_Fire_Boar_NA_1");
                break;
        }
    }

    public override void Execute(Enemy user)
    {
        // All three timers tick every frame; AttackTimer and AttackDamageDelayTimer were set for
        // this attack by the previous Exit.
        user.ImmobilizedTimer -= Time.deltaTime;
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;
        if (user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // Cleared at once so damage lands only once per attack; Exit sets it back.
            user.CanAttack = false;

            // Damage is base attack damage minus LessDamageDealt: 10 with 3 less deals 7.
            if (Vector2.Distance(user.transform.Pos2D(), GameManager.Player.transform.Pos2D()) <= user.MyInfo.AttackRange)
            {
                GameManager.Player.TakeDamage((user.MyInfo.AttackDamage - user.LessDamageDealt), user, true);
            }

            // Each ally within AttackRange takes the same reduced damage.
            for (var i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
            {
                if (Vector2.Distance(user.transform.Pos2D(), UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).transform.Pos2D()) <= user.MyInfo.AttackRange)
                {
                    UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).TakeDamage(user.MyInfo.AttackDamage - user.LessDamageDealt);
                }
            }
        }

        // Movement resumes only when both the swing and any immobilization have ended.
        if (user.AttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        else
        {
            if (user.ImmobilizedTimer > 0)
            {
                // While immobilized, control goes to the reference state if one is set; otherwise
                // the enemy stays in this state.
                if (user.ReferenceState)
                {
                    user.MachineInstance.ChangeState(user.ReferenceState, user);
                }
            }
        }
    }

    public override void Exit(Enemy user)
    {
        user.CanAttack = true;
        // Adds 0.1 to 1.9 s of random spread to the configured gap between attacks.
        user.TimerBetweenAttacks = user.MyInfo.TimeBetweenAttacks + Random.Range(.1f, 1.9f);
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // Divided by AnimationSpeed so faster animation shortens the timers: 1 s at speed 2
        // becomes 0.5 s.
        user.AttackTimer = user.MyInfo.AttackAnimationTime / user.AnimationSpeed;
        user.AttackDamageDelayTimer = user.MyInfo.AttackAnimationDamageDelay / user.AnimationSpeed;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Interruption-type, death and spawning states may cut the attack short at any time.
        if (targetState.StateType == interruptionType || targetState == EnemyDeath.Instance || targetState == EnemySpawning.Instance)
        {
            return true;
        }

        // Otherwise the state is held until the swing has run out.
        return user.AttackTimer <= 0;
    }

    public override void SetStateType()
    {
        StateType = typeof(EnemyAttack);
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
