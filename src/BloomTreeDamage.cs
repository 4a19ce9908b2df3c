/*
 * A timed tree obstacle whose particles damage enemies. It counts down and sets the Close trigger
 * while between two and one seconds are left. At zero it removes itself and its animator object,
 * then rescans the A* grid graph.
 */
using UnityEngine;
using Pathfinding;

public class BloomTreeDamage : MonoBehaviour
{
    [SerializeField] private float _despawnTimer;
    [SerializeField] private Animator anim;
    [SerializeField] private float damage;

    private void Update()
    {
        _despawnTimer -= Time.deltaTime;
        if ((_despawnTimer <= 2f) && (_despawnTimer > 1f)) // Start shwoing cracks indicating if it's going to close up
        {
            anim.SetTrigger("Close");
        }

        if (_despawnTimer <= 0f)
        {
            // Deactivating first takes the colliders out before the rescan on this same frame,
            // since Destroy only takes effect at the end of the frame.
            gameObject.SetActive(false);
            anim.gameObject.SetActive(false);
            Destroy(gameObject);
            Destroy(anim.gameObject);
            GridGraph gridGraph = AstarPath.active.data.gridGraph;
            AstarPath.active.Scan(gridGraph);
        }
    }

    private void OnParticleCollision(GameObject otherGameObject)
    {
        Rigidbody2D rb2D = otherGameObject.GetComponent<Rigidbody2D>();
        if (rb2D == null) //Can't damage walls
        {
            return;
        }
        if (rb2D.GetComponent<Enemy>() == null) //Can't damage non enemies
        {
            return;
        }

        rb2D.GetComponent<Enemy>().TakeDamage(damage, new SpellElement[] { SpellElement.Earth }, SpellType.None, false);
    }
}
