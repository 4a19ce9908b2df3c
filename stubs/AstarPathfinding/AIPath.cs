// Stand-in for the A* Pathfinding Project: AIPath, the path-following mover, as this game modified it
// (the `targets` list and the `OnReachedTarget` event are the game's own additions). No graph is searched:
// the object goes in a straight line toward the nearest of its targets at `speed` while `canMove` (moving its
// Rigidbody2D, if it has one, so frozen axes stay put);
// `canSearch` off keeps the last chosen destination. Nothing in the game's code gives an enemy its targets,
// so the game's modified AIPath does: on an object tagged Enemy whose target list is empty, the target is the
// object tagged Player. Declared in the global namespace, where callers without `using Pathfinding` (Enemy.cs)
// find it.
using System;
using System.Collections.Generic;
using UnityEngine;

public class AIPath : MonoBehaviour
{
    public float speed = 3f;
    public bool canMove = true;
    public bool canSearch = true;
    private const float EndReachedDistance = 0.2f;
    public List<Transform> targets = new List<Transform>();

    /// <summary>Raised once on each arrival within EndReachedDistance of the destination.</summary>
    public event Action OnReachedTarget;

    private Vector2? destination;
    private bool reached;

    private void Update()
    {
        Vector2 pos = transform.position;
        if (canSearch) destination = NearestTarget(pos);
        if (!canMove || destination == null) return;
        Vector2 to = destination.Value - pos;
        float dist = to.magnitude;
        if (dist <= EndReachedDistance)
        {
            if (!reached)
            {
                reached = true;
                OnReachedTarget?.Invoke();
            }
            return;
        }
        reached = false;
        Vector2 next = pos + to * Mathf.Min(1f, speed * Time.deltaTime / dist);
        // It moves the object's body when it has one, whose frozen axes stay put.
        var body = GetComponent<Rigidbody2D>();
        if (body != null && (body.constraints & RigidbodyConstraints2D.FreezePositionX) != 0) next.x = pos.x;
        if (body != null && (body.constraints & RigidbodyConstraints2D.FreezePositionY) != 0) next.y = pos.y;
        transform.position = new Vector3(next.x, next.y, transform.position.z);
    }

    private Vector2? NearestTarget(Vector2 pos)
    {
        Vector2? best = null;
        float bestDist = float.MaxValue;
        if (targets == null) return null;
        if (targets.Count == 0 && CompareTag("Enemy"))
        {
            var player = GameObject.FindGameObjectWithTag("Player");
            return player == null ? (Vector2?)null : player.transform.position;
        }
        foreach (var t in targets)
        {
            if (t == null || !t.gameObject.activeInHierarchy) continue;
            float d = ((Vector2)t.position - pos).sqrMagnitude;
            if (d < bestDist) { bestDist = d; best = t.position; }
        }
        return best;
    }
}
