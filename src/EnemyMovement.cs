using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

[RequireState(typeof(EnemyTargeting))]
[CreateAssetMenu(fileName = "EnemyMovement", menuName = "States/EnemyMovement", order = 1)]
public class EnemyMovement : EnemyStates
{
    [SerializeField]
    private string stateName = "EnemyMovement";
    /// <summary>
    /// Per-enemy countdown for the Venus hide/unhide cycle, keyed by enemy because this state asset
    /// is shared by every enemy that uses it.
    /// </summary>
    private Dictionary<Enemy, float> venusTimers = new Dictionary<Enemy, float>();
    #region Properties

    //Static instance for singleton pattern
    public static EnemyMovement Instance { get; private set; }
    #endregion

    #region Methods

    /// <summary>
    /// Calls this method every time the state is reseted
    /// </summary>
    public override void ResetValues()
    {
        base.ResetValues();
        // Drops every enemy's Venus countdown, so a respawned Venus starts a fresh cycle in Enter.
        venusTimers.Clear();
    }

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        // Some machines return early and never turn pathfinding on here; they stay in place while
        // "moving".
        switch (user.TargetMachine)
        {
            case MachineMarker.WildHunt:
                user.Anim.Play("WildHuntExitPlain");
                user.Collider2D.enabled = false;
                break;
            case MachineMarker.PolarChameleon:
                user.Anim.Play("PolarCloak");
                // Holds the chameleon still for one second; Execute re-enables pathfinding once
                // this reaches zero.
                user.ImmobilizedTimer = 1; //You can use animation length time here
                return;
            case MachineMarker.GhoulTree:
                return;
            case MachineMarker.Venus:
                user.Anim.Play("Venus_Hide");
                // Venus starts hidden: immune for as long as the hide lasts, with its collider off
                // so it can't be hit.
                user.ImmuneTimer = float.PositiveInfinity;
                user.Collider2D.enabled = false;
                // Adds or overwrites, so re-entering the state restarts the hide phase with a new
                // 4.5 to 5 second roll.
                if (!venusTimers.ContainsKey(user))
                {
                    venusTimers.Add(user, Random.Range(4.5f, 5f));
                }
                else
                {
                    venusTimers[user] = Random.Range(4.5f, 5f);
                }
                return;
            default:break;
        }
        user.AIPath.canMove = true;
        user.AIPath.canSearch = true;
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        //You can use it for immobalize your character for some reason.
        if (user.ImmobilizedTimer > 0)
        {
            user.ImmobilizedTimer -= Time.deltaTime;
            if(user.ImmobilizedTimer <= 0)
            {
                user.AIPath.canMove = true;
                user.AIPath.canSearch = true;
            }
            // While immobilized nothing else runs, including the Venus cycle and the speed
            // refresh.
            return;
        }

        if (user.TargetMachine == MachineMarker.Venus)
        {
            if (user.Target.x > user.transform.position.x)
            {
                user.transform.localScale = new Vector3(1f, user.transform.localScale.y, user.transform.localScale.z);
            }
            else
            {
                user.transform.localScale = new Vector3(-1f, user.transform.localScale.y, user.transform.localScale.z);
            }
            // Venus never moves; it only flips to face its target.
            user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
            // Assumes Enter already added this enemy; reaching this line without a key throws.
            venusTimers[user] -= Time.deltaTime;
            if (venusTimers[user] <= 0)
            {
                // A disabled collider marks the hidden phase, so the collider toggles the cycle:
                // hidden 4.5 to 5 s, then shown 1.5 to 2.2 s.
                if (!user.Collider2D.enabled)
                {
                    user.Anim.Play("Venus_Unhide");
                    user.ImmuneTimer = 0;
                    user.Collider2D.enabled = true;
                    venusTimers[user] = Random.Range(1.5f, 2.2f);
                }
                else
                {
                    user.Anim.Play("Venus_Hide");
                    user.ImmuneTimer = float.PositiveInfinity;
                    user.Collider2D.enabled = false;
                    venusTimers[user] = Random.Range(4.5f, 5f);
                }
            }
        }
        // Reapplied every frame so speed changes in MyInfo take effect while moving.
        user.AIPath.speed = user.MyInfo.MoveSpeed;
    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {
        if(user.TargetMachine == MachineMarker.WildHunt)
        {
            // Undoes the hidden pose and the disabled collider that Enter set for the WildHunt.
            user.Anim.Play("WildHunterEnterPlain");
            user.Collider2D.enabled = true;
        }
        // Every exit stops pathfinding; the next state must turn it back on if it needs to move.
        user.AIPath.canMove = false;
        user.AIPath.canSearch = false;
        user.AIPath.speed = 0f;
    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    /// <summary>
    /// Set the type for the state
    /// </summary>
    public override void SetStateType()
    {
        StateType = typeof(EnemyMovement);
    }

    /// <summary>
    /// Set the name for the state, calls every time State created
    /// </summary>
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
