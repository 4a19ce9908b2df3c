/*
 * Makes an enemy sidestep player projectiles that enter its zone. Each Execute with no fear time
 * left prunes destroyed colliders from user.CollidersInsideZone and tracks the nearest one. If
 * that collider is still the nearest since the previous check, Execute sets a short FearTimer and
 * asks MoveDirection for a waypoint away from it. While FearTimer runs, the enemy moves at its
 * base speed and IsReadyToExit holds the state unless it is interrupted or killed.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyAvoid", menuName = "States/EnemyAvoid", order = 1)]
public class EnemyAvoid : EnemyMovement
{
    public static EnemyAvoid Instance { get; private set; }
    [SerializeField]
    private float updatesToAvoidProj = 4.0f;
    [SerializeField]
    private LayerMask userLayer;
    [SerializeField]
    private List<Transform> directions;

    public override void Enter(Enemy user)
    {

    }

    public override void Execute(Enemy user)
    {
        if (user.FearTimer <= 0.0f)
        {

            // Destroyed colliders compare equal to null in Unity. They are gathered first and
            // removed afterwards so the list is not changed while it is being walked.
            if (user.CollidersInsideZone.Any(c => c == null))
            {
                List<Collider2D> removeCols = new List<Collider2D>();
                for (int i = 0; i < user.CollidersInsideZone.Count; i++)
                {
                    if (user.CollidersInsideZone[i] == null)
                    {
                        removeCols.Add(user.CollidersInsideZone[i]);
                    }
                }
                for (int j = 0; j < removeCols.Count; j++)
                {
                    user.RemoveNullColliderInZone(removeCols[j]);
                }
            }
            // With nothing tracked, the first collider in the zone is taken, and the dodge waits
            // for a later frame.
            if (user.ColliderToTrack == null && user.CollidersInsideZone.Count > 0)
            {
                user.ColliderToTrack = user.CollidersInsideZone[0];
            }
            else if (user.ColliderToTrack != null)
            {
                Collider2D temp = user.ColliderToTrack;
                float tempDist = Vector2.Distance(user.transform.Pos2D(), user.ColliderToTrack.transform.Pos2D());
                for (int i = 0; i < user.CollidersInsideZone.Count; i++)
                {
                    float currentDist = Vector2.Distance(user.transform.Pos2D(), user.CollidersInsideZone[i].transform.Pos2D());
                    if (tempDist > currentDist)
                    {
                        user.ColliderToTrack = user.CollidersInsideZone[i];
                        tempDist = currentDist;
                    }
                }

                // A dodge is chosen only when the tracked collider is still the nearest. If a
                // closer one was found, it becomes the new target and is checked on a later frame.
                if (temp == user.ColliderToTrack)
                {
                    user.FearTimer = Time.deltaTime * updatesToAvoidProj;
                    // The tracked collider must carry a PlayerProjectile, whose Velocity gives the
                    // ray direction for MoveDirection.
                    if (MoveDirection(user, user.ColliderToTrack, user.ColliderToTrack.GetComponent<PlayerProjectile>().Velocity))
                    {
                        user.AIPath.canMove = true;
                        user.AIPath.canSearch = true;
                    }
                }
            }
        }
        else if (user.FearTimer >= 0.0f)
        {
            user.FearTimer -= Time.deltaTime;
            user.AIPath.speed = user.MyInfo.MoveSpeed;
        }
    }

    private bool MoveDirection(Enemy user, Collider2D colTrack, Vector2 projectileVelocity)
    {
        int offset = 60;
        int boundry = 300;
        List<Transform> possibleDirections = new List<Transform>();
        // Keeps only waypoints more than 5 units from the enemy, so a dodge always moves it some
        // distance.
        IEnumerable<Transform> directionLessThanDist = directions.Where(t => Vector2.Distance(user.transform.Pos2D(), t.Pos2D()) > 5.0f);

        RaycastHit2D[] hits = new RaycastHit2D[1];
        // Casts up to 10 units from the projectile along its velocity against userLayer. Without a
        // hit, no waypoint is picked and the method returns false.
        int hitResults = colTrack.Raycast(projectileVelocity, hits, 10f, userLayer);
        if (hitResults > 0)
        {
            Vector2 toProjectile = colTrack.transform.Pos2D() - user.transform.Pos2D();
            for (int i = 0; i < directionLessThanDist.Count(); i++)
            {
                float angleToDir = Vector2.Angle(toProjectile, directionLessThanDist.ElementAt(i).Pos2D() - user.transform.Pos2D());
                // Candidate waypoints lie between 60 and 300 degrees past the direction to the
                // projectile, so the enemy never steps towards it; Vector2.Angle never returns more
                // than 180.
                if (angleToDir >= offset && angleToDir <= boundry)
                {
                    possibleDirections.Add(directionLessThanDist.ElementAt(i));
                }
            }

            if (possibleDirections.Count == 0)
            {
                return false;
            }
            // Random.Range with ints excludes the upper bound, so the index is always within the
            // list.
            user.AIPath.targets.Add(possibleDirections[Random.Range(0, possibleDirections.Count)]);
            return true;
        }
        return false;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Interruptions and death leave at once; anything else waits for the fear to run out.
        if (targetState.StateType == interruptionType || targetState == EnemyDeath.Instance)
        {
            return true;
        }
        return user.FearTimer <= 0.0f;

    }

    #region Sets
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    #endregion

}
