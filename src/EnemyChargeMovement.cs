/*
 * Charging movement: the enemy winds up in place, then runs in a straight line towards where the
 * player was, re-aiming every OVER_FIELD_TIME seconds. Two per-enemy dictionaries hold the re-aim
 * countdown and whether the charge has hit something; HitOther becoming true is what lets the
 * state exit freely. The first Enter after ResetValues adds a wind-up. Because Exit keeps the key,
 * later entries launch straight away with a sound. Gullinbursti uses child 0 of the enemy's
 * transform as its charge effect, and every other enemy uses child 1.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyChargeMovement", menuName = "States/EnemyChargeMovement", order = 1)]
public class EnemyChargeMovement : EnemyMovement
{
    private const int OVER_FIELD_TIME = 7;

    public static EnemyChargeMovement Instance { get; private set; }

    /// <summary>
    /// Seconds left before the charge re-aims at the player, refilled to OVER_FIELD_TIME on each
    /// Enter and each re-aim.
    /// </summary>
    private Dictionary<Enemy, float> runTimerPickUp = new Dictionary<Enemy, float>();
    /// <summary>
    /// A key marks an enemy that has already wound up, and a true value lets IsReadyToExit pass.
    /// Exit sets the value to false rather than removing the key.
    /// </summary>
    internal Dictionary<Enemy, bool> HitOther = new Dictionary<Enemy, bool>();


    public override void ResetValues()
    {
        HitOther.Clear();
    }

    public override void Enter(Enemy user)
    {
        user.Stop();
        if (!runTimerPickUp.ContainsKey(user))
        {
            runTimerPickUp.Add(user, OVER_FIELD_TIME);
        }
        runTimerPickUp[user] = OVER_FIELD_TIME;
        if (!HitOther.ContainsKey(user))
        {
            // The wind-up lasts between 0.8 and 3.3 seconds, during which Execute only counts
            // down.
            user.ImmobilizedTimer = 0.8f + Random.Range(0.0f, 2.5f);
            user.Character.MoveSpeed = 0.0f;
            user.MachineInstance.DeactivateAdditiveState<EnemyTargeting>(user);
            HitOther.Add(user, false);
        }
        else
        {

            if (user.ActiveState.StateType != typeof(EnemyDeath))
            {
                if (user.TargetMachine == MachineMarker.Gullinbursti)
                {
                    MasterAudio.PlaySound("Golden_Fire_Boar_SA_1");
                }
                else
                {
                    MasterAudio.PlaySound("Crystal_Cape_Buffalo_SA_3");
                }
            }
            // On re-entry, the direction to the player is set here rather than at the end of a
            // wind-up.
            user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
        }
    }

    public override void Execute(Enemy user)
    {

        if (user.ImmobilizedTimer > 0.0f)
        {

            user.ImmobilizedTimer -= Time.deltaTime;
            // True once when the wind-up ends: the charge sound plays, the effect child is shown,
            // and the enemy is aimed and given its full speed.
            if (user.ImmobilizedTimer <= 0.0f)
            {
                if (user.ActiveState.StateType != typeof(EnemyDeath))
                {
                    if (user.TargetMachine == MachineMarker.Gullinbursti)
                    {
                        MasterAudio.PlaySound("Golden_Fire_Boar_SA_1");
                        if (!user.transform.GetChild(0).gameObject.activeSelf)
                        {
                            user.transform.GetChild(0).gameObject.SetActive(true);
                        }
                    }
                    else
                    {
                        MasterAudio.PlaySound("Crystal_Cape_Buffalo_SA_3");

                        if (!user.transform.GetChild(1).gameObject.activeSelf)
                        {
                            user.transform.GetChild(1).gameObject.SetActive(true);
                        }
                    }
                }
                // The aim is a snapshot of the player's position. The charge keeps this direction
                // until the run timer re-aims it, 7 seconds later.
                user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
                user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
                user.Character.MoveAccel = user.MyInfo.MoveAccel;
            }
        }
        else if (user.ImmobilizedTimer <= 0.0f)
        {
            runTimerPickUp[user] -= Time.deltaTime;

            if (runTimerPickUp[user] <= 0.0f)
            {
                user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
                runTimerPickUp[user] = OVER_FIELD_TIME;
            }
            if (user.TargetMachine == MachineMarker.Gullinbursti)
            {
                if (!user.transform.GetChild(0).gameObject.activeSelf)
                {
                    user.transform.GetChild(0).gameObject.SetActive(true);
                }
            }
            else
            {
                if (!user.transform.GetChild(1).gameObject.activeSelf)
                {
                    user.transform.GetChild(1).gameObject.SetActive(true);
                }
            }

            // While the game is paused the whole SFX bus is paused; otherwise the charge sound is
            // restarted whenever it is not already playing.
            if (GameManager.Instance.Paused)
            {
                MasterAudio.PauseBus("SFX");
            }
            else if (!MasterAudio.IsSoundGroupPlaying("Crystal_Cape_Buffalo_NA_Charge_1"))
            {
                MasterAudio.PlaySound("Crystal_Cape_Buffalo_NA_Charge_1");
            }

            user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
            user.Character.MoveAccel = user.MyInfo.MoveAccel;
            user.Character.Movement();
        }
    }

    public override void Exit(Enemy user)
    {
        base.Exit(user);
        user.Stop();
        // Clearing the value but keeping the key means the next Enter skips the wind-up.
        HitOther[user] = false;
        if (user.TargetMachine == MachineMarker.Gullinbursti)
        {
            user.transform.GetChild(0).gameObject.SetActive(false);
        }
        else
        {
            user.transform.GetChild(1).gameObject.SetActive(false);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Needs HitOther to hold the enemy, so Enter must have run since ResetValues. Death,
        // spawning and any status state can always take over.
        return HitOther[user] || targetState == EnemyDeath.Instance || targetState == EnemySpawning.Instance || targetState.StateType == typeof(EnemyStatusStates);
    }

    #region Sets
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion

}
