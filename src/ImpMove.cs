/*
 * Walks an enemy around a fixed loop of waypoints. On the first Enter, each enemy gets the
 * waypoint in targetPositions nearest to it; this is recorded in enemyAndMoveTarget and handed to
 * its AIPath. Execute then moves it on to the next waypoint whenever it comes within
 * positionOffset, wrapping from the last waypoint to the first. A callback registered with
 * EnemyDeath drops the enemy's entry. SetStateInstance must run before Enter, because it creates
 * the dictionary.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Pathfinding;
using UnityEngine;

[CreateAssetMenu(fileName = "ImpMove", menuName = "States/ImpMove", order = 1)]
public class ImpMove : EnemyMovement
{
    public static ImpMove Instance { get; private set; }
    [SerializeField]
    private List<Transform> targetPositions;
    [NonSerialized]
    private Dictionary<Enemy, Transform> enemyAndMoveTarget;
    [SerializeField]
    private float positionOffset = 0.5f;

    /// <summary>
    /// An enemy with no entry is left as is.
    /// </summary>
    public void RemoveUser(Enemy user)
    {
        if (enemyAndMoveTarget.ContainsKey(user))
        {
            enemyAndMoveTarget.Remove(user);
        }
    }
    
    public override void Enter(Enemy user)
    {
        // Because of this key check, re-entering the state keeps the enemy's current waypoint
        // instead of choosing the nearest again, and the death callback is registered only once
        // per enemy.
        if(!enemyAndMoveTarget.ContainsKey(user))
        {
            EnemyDeath.Instance.AddOnDeathEnter(user, RemoveUserAndTarget);
            // Needs at least one waypoint. The search keeps only strictly smaller distances, so on
            // a tie the earlier waypoint wins.
            var closestTarget = targetPositions[0];
            var closestDistance = Vector2.Distance(user.transform.Pos2D(), closestTarget.Pos2D());
            for (int i = 1; i < targetPositions.Count; i++)
            {
                float distance;
                if((distance = Vector2.Distance(user.transform.Pos2D(), targetPositions[i].Pos2D())) < closestDistance)
                {
                    closestDistance = distance;
                    closestTarget = targetPositions[i];
                }
            }
            user.AIPath.targets.Add(closestTarget);
            enemyAndMoveTarget.Add(user, closestTarget);
        }
        base.Enter(user);
    }

    private void RemoveUserAndTarget(Enemy obj)
    {
        enemyAndMoveTarget.Remove(obj);
    }

    public override void Execute(Enemy user)
    {
        base.Execute(user);
        
        user.Character.Flip(user.Target.x - user.transform.Pos2D().x);
        // Assumes Enter has already added this enemy. Arrival means being within positionOffset,
        // which is 0.5 by default.
        if(Vector2.Distance(user.transform.Pos2D(), enemyAndMoveTarget[user].Pos2D()) < positionOffset)
        {
            // With three waypoints, arriving at index 2 wraps to index 0, and arriving at index 0
            // moves on to index 1. IndexOf returns the first match, so a Transform listed twice
            // always resolves to its first slot.
            if(targetPositions.IndexOf(enemyAndMoveTarget[user]) == targetPositions.Count - 1)
            {
                enemyAndMoveTarget[user] = targetPositions.ElementAt(0);
                user.AIPath.targets.Add(enemyAndMoveTarget[user]);
                // The targets list ends up as a new one-element list holding only the next
                // waypoint.
                user.AIPath.targets = new List<Transform>() {enemyAndMoveTarget[user]};
            }
            else
            {
                enemyAndMoveTarget[user] = targetPositions.ElementAt(targetPositions.IndexOf(enemyAndMoveTarget[user]) + 1);
                user.AIPath.targets.Add(enemyAndMoveTarget[user]);
                user.AIPath.targets = new List<Transform>() {enemyAndMoveTarget[user]};
            }
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Leaving is allowed at any moment, whatever the target state.
        return true;
    }

    public override State SetStateInstance()
    {
        if(enemyAndMoveTarget == null)
        {
            enemyAndMoveTarget = new Dictionary<Enemy, Transform>();
            enemyAndMoveTarget.Clear();
        }
        Instance = this;
        return Instance;
    }
}
