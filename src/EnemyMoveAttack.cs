/*
 * Runs an attack while the enemy keeps moving toward its nearest target. Enter plays the attack
 * animation and hands movement from pathfinding to the character controller at an adjusted speed.
 * It also sets facing from the sprite's scale and plays the attack sound for the enemy's kind.
 * Execute picks whichever is closer of the player and each ally in the arena, steers at it and
 * then runs the base attack logic. Exit re-arms attacking and reloads its timers, scaled by
 * animation speed. IsReadyToExit lets interruptions, death or spawning leave at once and otherwise
 * waits for the attack timer.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyMoveAttack", menuName = "States/EnemyMoveAttack", order = 1)]
public class EnemyMoveAttack : EnemyAttack
{
    [SerializeField] int moveSpeedInhibitor = 1;

    public static EnemyMoveAttack Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.Anim.Play("AttackRight");
        // Pathfinding is turned off so that only the character movement below moves the enemy
        // during the attack.
        user.AIPath.speed = 0;
        user.AIPath.canSearch = false;
        user.AIPath.canMove = false;
        user.Character.MoveAccel = user.MyInfo.MoveAccel;
        // Gullinbursti moves one unit faster than its base speed while attacking; every other kind
        // moves at half its base speed.
        switch (user.TargetMachine)
        {
            case MachineMarker.Gullinbursti:
                user.Character.MoveSpeed = user.MyInfo.MoveSpeed + 1;
                break;
            default:
                user.Character.MoveSpeed = (user.MyInfo.MoveSpeed / 2);
                break;
        }
        // A positive x scale is read as facing right, matching the flip EnemyCirclePlayer applies
        // to face the player.
        user.Character.FacingRight = user.transform.localScale.x > 0 ? true : false;

        // Kinds with no case play no sound. The three kinds that check IsSoundGroupPlaying skip
        // the sound while it is still playing, so repeated attacks don't stack it.
        switch (user.TargetMachine)
        {
            case MachineMarker.Venus:
                MasterAudio.PlaySound("Venus_NA_1");
                break;
            case MachineMarker.Bluecap:
                MasterAudio.PlaySound("Bluecap_NA_1");
                break;
            case MachineMarker.YoungHafgufa:
                MasterAudio.PlaySound("Young_Hafgufa_NA_1");
                break;
            case MachineMarker.CoilEel:
                MasterAudio.PlaySound("Coil_Eel_NA_1");
                break;
            case MachineMarker.CoralTrickster:
                MasterAudio.PlaySound("Coral_Trickster_NA_1");
                break;
            case MachineMarker.EarthGolem:
                MasterAudio.PlaySound("Land_Wight_NA_1");
                break;
            case MachineMarker.FafnirianDragon:
                MasterAudio.PlaySound("Fafnirian_Dragon_NA_1");
                break;
            case MachineMarker.FlameServant1:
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
            case MachineMarker.RedMistRaven:
                MasterAudio.PlaySound("Red_Mist_Raven_NA_1");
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
            case MachineMarker.WildHunt:
                MasterAudio.PlaySound("Lost_Soul_NA_1");
                break;
            case MachineMarker.Gullinbursti:
                MasterAudio.PlaySound("Golden_Fire_Boar_NA_1");
                break;
        }
    }

    public override void Execute(Enemy user)
    {
        // With no player there is nothing to target or steer at.
        if(!GameManager.Player)
        {
            return;
        }

        // The target starts as the player and is replaced by any ally at no greater distance, so a
        // tie goes to the ally. For example, a player at 5 and allies at 3 and 4 give the ally at
        // 3.
        if (UnitySingleton<GameManager>.Instance.AlliesInArena.Count > 0)
        {
            float TargetDistance = Vector2.Distance(user.transform.position, GameManager.Player.transform.position);
            float newDist;
            Transform newTarget = GameManager.Player.transform;
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
            {
                newDist = Vector2.Distance(user.transform.position, UnitySingleton<GameManager>.Instance.AlliesInArena[i].transform.position);
                if(TargetDistance < newDist)
                {
                    continue;
                }
                TargetDistance = newDist;
                newTarget = UnitySingleton<GameManager>.Instance.AlliesInArena[i].transform;
            }
            user.Character.MoveDirection = newTarget.Pos2D() - user.transform.Pos2D();
            user.Character.Movement();
        }
        else
        {
            user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
            user.Character.Movement();
        }
        // Steering happens before the base attack logic runs each frame.
        base.Execute(user);
    }

    public override void Exit(Enemy user)
    {
        user.CanAttack = true;
        // Timers are divided by animation speed: an attack time of 1.2 at speed 2 becomes 0.6.
        user.TimerBetweenAttacks = user.MyInfo.TimeBetweenAttacks;
        user.AttackTimer = user.MyInfo.AttackAnimationTime / user.AnimationSpeed;
        user.AttackDamageDelayTimer = user.MyInfo.AttackAnimationDamageDelay / user.AnimationSpeed;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // The inherited interruptionType, death and spawning may leave at once; any other target
        // waits until AttackTimer reaches zero.
        if (targetState.StateType == interruptionType || targetState == EnemyDeath.Instance || targetState == EnemySpawning.Instance)
        {
            return true;
        }

        if (user.AttackTimer <= 0)
        {
            return true;
        }
        return false;
    }

    public override State SetStateInstance()
    {
        Instance = this;

        return Instance;
    }
}
