/*
 * Movement for an enemy that picks a new heading only while the player is in the PlayerChanneling
 * state. It then picks one of eight directions at random, moves that way for 1.5 seconds, and
 * stands still once the timer runs out. Per-enemy timers are kept in movementTimer, which
 * ResetValues clears. On the first Enter it also replaces the enemy's additive states with
 * EnemyAttackSpellCastAdditive.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "MeduzaMovement", menuName = "States/MeduzaMovement", order = 1)]
public class MeduzaMovement : EnemyMovement
{
    [NonSerialized]
    private Vector2[] directions = new [] {new Vector2(1f, 0f), new Vector2(1f, 1f), new Vector2(1f, -1f), new Vector2(0f, 1f), new Vector2(0f, -1f), new Vector2(-1f, 1f), new Vector2(-1f, -1f), new Vector2(-1f, 0f)};
    [NonSerialized]
    private Dictionary<Enemy, float> movementTimer = new Dictionary<Enemy, float>();

    public override void ResetValues()
    {
        movementTimer.Clear();
    }

    public override void Enter(Enemy user)
    {
        if (!movementTimer.ContainsKey(user))
        {
            // The timer starts at 0, so the first channeling frame picks a direction straight
            // away.
            movementTimer.Add(user, 0);
            user.DisableAllAdditiveStates();
            user.MachineInstance.ActivateAdditiveState(user, EnemyAttackSpellCastAdditive.Instance);
        }
    }

    public override void Execute(Enemy user)
    {
        if (GameManager.Player.ActiveState == PlayerChanneling.Instance)
        {
            if (movementTimer[user] <= 0f)
            {
                // Diagonal vectors are not normalized.
                user.Character.MoveDirection = directions[UnityEngine.Random.Range(0, directions.Length)];
                movementTimer[user] = 1.5f;
            }
        }
        // A timer of exactly 0 still gets one more movement frame. Once below zero, Stop runs
        // every frame until channeling sets a new 1.5. With 0.02-second frames, one burst lasts
        // about 75 frames.
        if (movementTimer[user] >= 0)
        {
            movementTimer[user] -= Time.deltaTime;
            user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
            user.Character.MoveAccel = user.MyInfo.MoveAccel;
            user.Character.Movement();
        }
        else
        {
            user.Stop();
        }
    }
}
