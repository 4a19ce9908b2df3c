/*
 * A raven movement state that attaches each raven to the nearest GhoulTree enemy and makes it
 * orbit that tree. The ravens are spaced evenly around each tree. A shared dictionary maps each
 * tree to the ravens that follow it. Enter picks the tree and registers death callbacks: Remove
 * takes a dead raven out of its list, and DeadTree frees every follower when the tree dies.
 * Execute orbits while AIPath.canMove is off and otherwise uses the base movement. ResetValues
 * empties the map.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "RavenMove", menuName = "States/RavenMove", order = 1)]
public class RavenMove : EnemyMovement
{
    [SerializeField] float orbitSpeed;
    [SerializeField] float orbitDistance;

    public static RavenMove Instance { get; private set; }

    /// <summary>
    /// Maps each tree to its list of ravens. The map is shared by every raven that uses this asset.
    /// </summary>
    Dictionary<Enemy, List<Enemy>> dictionary = new Dictionary<Enemy, List<Enemy>>();

    public override void ResetValues()
    {
        dictionary.Clear();
    }
    public override void Enter(Enemy user)
    {
        List<Enemy> trees = new List<Enemy>();
        for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
        {
            if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].TargetMachine == MachineMarker.GhoulTree)
            {
                trees.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i]);
            }


        }
        if (trees.Count > 0)
        {
            // A linear nearest search. On a tie, the earlier tree in the list is kept.
            float nearestDistance = Vector2.Distance(trees[0].transform.position, user.transform.position);
            Enemy nearestTree = trees[0];

            for (int i = 1; i < trees.Count; i++)
            {
                float dist = Vector2.Distance(trees[i].transform.position, user.transform.position);
                if (dist < nearestDistance)
                {
                    nearestDistance = dist;
                    nearestTree = trees[i];

                }
            }

            // A raven that joins a tree registers DeadTree on that tree each time. With three
            // ravens, DeadTree runs three times, and the ContainsKey check makes the later calls
            // return.
            if (!dictionary.ContainsKey(nearestTree))
            {
                dictionary.Add(nearestTree, new List<Enemy> { user });

                EnemyDeath.Instance.AddOnDeathEnter(user, Remove);
                EnemyDeath.Instance.AddOnDeathEnter(nearestTree, DeadTree);

                return;
            }
            else if (!dictionary[nearestTree].Contains(user))
            {
                dictionary[nearestTree].Add(user);
                EnemyDeath.Instance.AddOnDeathEnter(user, Remove);
                EnemyDeath.Instance.AddOnDeathEnter(nearestTree, DeadTree);
                return;
            }




        }
        else
        {
            // With no trees, the raven falls back to base movement with focus turned on.
            base.Enter(user);
            user.MyFocus.enabled = true;
        }
    }

    private void DeadTree(Enemy obj)
    {
        if (!dictionary.ContainsKey(obj))
        {
            return;
        }
        for (int i = 0; i < dictionary[obj].Count; i++)
        {
            // Turning focus and pathfinding back on sends the followers through Execute's base
            // branch.
            dictionary[obj][i].MyFocus.enabled = true;
            dictionary[obj][i].AIPath.canMove = true;
            dictionary[obj][i].AIPath.canSearch = true;
        }
        dictionary.Remove(obj);
    }
    private void Remove(Enemy user)
    {

        // Stops at the first list that contains the raven.
        for (int i = 0; i < dictionary.Keys.Count; i++)
        {
            Enemy key = dictionary.Keys.ElementAt(i);
            if (dictionary[key].Contains(user))
            {
                dictionary[key].Remove(user);
                return;
            }
        }
    }

    public override void Execute(Enemy user)
    {
        if (!user.AIPath.canMove)
        {
           
            // Scans every tree's list to find this raven's tree and its index.
            for (int i = 0; i < dictionary.Keys.Count; i++)
            {
                Enemy key = dictionary.Keys.ElementAt(i);
                if (dictionary[key].Contains(user))
                {

                    Rotation(user.transform, dictionary[key].IndexOf(user), dictionary[key].Count, key.transform.position);
                    return;
                }

            }
            
        }
        else
        {
            base.Execute(user);
        }
    }



    private void Rotation(Transform user, int myIndex, float allFollowers, Vector2 center)
    {
        // Evenly spaced phase. Index 1 of 4 gives 1/4 × 2π = π/2. allFollowers is a float, so the
        // division keeps its fraction.
        var angle = myIndex / allFollowers * Mathf.PI * 2;
        var time = Time.time * orbitSpeed + angle;
        float x = Mathf.Cos(time) * orbitDistance + center.x;
        float y = Mathf.Sin(time) * orbitDistance + center.y;

        // The target circles the center at orbitDistance. With distance 2, center (0,0) and phase
        // 0, the target is (2,0). The Lerp eases toward the target rather than snapping to it.
        user.position = Vector2.Lerp(user.position, new Vector2(x, y), Time.deltaTime * 3f);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }


    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
