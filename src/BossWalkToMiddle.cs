/*
 * Main movement state for bosses: it walks them in, then gives them casting and damage additive
 * states. SetStateType reports EnemyMovement, so ChangeState<EnemyMovement> on a boss machine
 * lands here. The walking timer lives on the state asset, and Enter refills it only after it has
 * run out. Execute branches per boss: Neve goes straight to CastIceFog, Ashbel alternates walking
 * toward the player with casts, and the others walk or wait until the timer ends.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "BossWalkToMiddle", menuName = "States/BossWalkToMiddle", order = 1)]
public class BossWalkToMiddle : EnemyStates {

    #region Variables
    public static BossWalkToMiddle Instance { get; private set; }

    [SerializeField] string stateName = "BossWalkToMiddle";
    [SerializeField] float walkingTime = 2.5f;
    /// <summary>
    /// Run-time countdown; zero or less means the walk is over.
    /// </summary>
    [NonSerialized] float walkingTimer;
    #endregion

    #region State Methods
    public override void Enter(Enemy user)
    {
        if (walkingTimer <= 0)
        {
            walkingTimer = walkingTime;
        }

        user.ImmuneTimer = Mathf.Infinity;

        switch (user.TargetMachine)
        {
            case MachineMarker.Ashbel:
                AshbelCast.Instance.GoBackToState = this;
                user.MachineInstance.ActivateAdditiveState(user, BossDamageTracker.Instance);
                user.ImmuneTimer = 0;

                // A freshly refilled timer is zeroed so Ashbel picks a cast on its first update.
                // Time left over from an earlier walk is kept.
                if (walkingTimer == walkingTime)
                {
                    walkingTimer = 0;
                }
                // Every cast in the machine's BossCast state is started, each time Ashbel enters.
                BossCast chosenStateScript = (BossCast)user.MachineInstance.AllowedStates.Find(s => s.StateType == typeof(BossCast));

                for (int i = 0; i < chosenStateScript.casts.Count; i++)
                {
                    chosenStateScript.casts[i].Begin(user);
                }
                break;
            case MachineMarker.Terrarian:
                walkingTimer = 0.5f;
                break;
            }
    }

    public override void Execute(Enemy user)
    {
        // Nothing moves and the timer does not run while a boss is talking.
        if (GameManager.Instance.BossIsTalking)
        {
            return;
        }

        if (user.TargetMachine == MachineMarker.Neve)
        {
            user.AIPath.speed = user.MyInfo.MoveSpeed;
            user.AIPath.canMove = true;
            user.AIPath.canSearch = true;
            walkingTimer = 0;
            user.ImmuneTimer = 0;

            user.MachineInstance.ActivateAdditiveState<BossCastingEvaluator>(user);
            user.MachineInstance.ActivateAdditiveState(user, BossDamageTracker.Instance);
            user.MachineInstance.ChangeState(CastIceFog.Instance, user);
            return;
        }

        if (user.TargetMachine == MachineMarker.Ashbel)
        {
            walkingTimer -= Time.deltaTime;

            if (walkingTimer <= 0)
            {
                user.Stop();
                // SelectCast writes the next walking time into walkingTimer. When it returns
                // false, the boss stays in this state and walks until that time runs out.
                if (AshbelCast.Instance.SelectCast(user, out walkingTimer, false))
                {
                    user.MachineInstance.ChangeState(AshbelCast.Instance, user);
                }
            }
            else
            {

                user.Character.MoveDirection = GameManager.Player.transform.Pos2D() - user.transform.Pos2D();
                // Ashbel chases the player at speed 4 and acceleration 60.
                user.Character.MoveSpeed = 4;
                user.Character.MoveAccel = 60;
                user.Character.Movement();
            }

            return;
        }
        else
        {
            if (walkingTimer > 0)
            {
                walkingTimer -= Time.deltaTime;

                if (user.TargetMachine != MachineMarker.Terrarian)
                {
                    // Bosses other than Terrarian walk straight down. Terrarian stands still for
                    // its 0.5 seconds, about 30 frames at 60 per second.
                    user.Character.MoveDirection = new Vector2(0, -1);
                    user.Character.MoveSpeed = 4;
                    user.Character.MoveAccel = 60;
                    user.Character.Movement();
                }

                // This runs once, on the frame the timer crosses zero; after that the outer check
                // stays false.
                if (walkingTimer <= 0)
                {
                    user.ImmuneTimer = 0;
                    user.Stop();

                    if (user.TargetMachine == MachineMarker.Parthax)
                    {
                        user.MachineInstance.ActivateAdditiveState(user, ParthaxOrbSpawn.Instance);
                    }
                    user.MachineInstance.ActivateAdditiveState<BossCastingEvaluator>(user);
                    user.MachineInstance.ActivateAdditiveState(user, BossDamageTracker.Instance);
                }
            }
        }
    }

    public override void Exit(Enemy user)
    {
        if (user.TargetMachine == MachineMarker.Parthax)
        {
            user.MachineInstance.ActivateAdditiveState(user, ParthaxAvoid.Instance);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(EnemyMovement);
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
