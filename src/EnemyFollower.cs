/*
 * Orbiting minion driven by EnemyFollowerSpell. FollowerInit loads its damage, orbit settings and
 * an ALIVE_TIME lifetime, and the owning spell moves it through Rotation. It hands itself back to
 * the owner's Despawn when its lifetime runs out, when it touches the player, or after its second
 * hit by a player projectile.
 */
using UnityEngine;

public class EnemyFollower : MonoBehaviour {
    [SerializeField] private float orbitSpeed;

    [SerializeField] private float orbitDistance;

    private int damage;

    private Enemy sender;

    /// <summary>
    /// Number of player projectiles it can absorb before leaving; FollowerInit resets it to 2.
    /// </summary>
    int count = 2;

    private float aliveTimer;

    private EnemyFollowerSpell spellOwner;

    public void FollowerInit(int damage, float orbitSpeed, float orbitDistance, EnemyFollowerSpell owner) {
        count = 2;
        spellOwner = owner;

        this.damage = damage;
        this.orbitSpeed = orbitSpeed;
        this.orbitDistance = orbitDistance;

        aliveTimer = EnemyFollowerSpell.ALIVE_TIME;
    }

    public void Rotation(int myIndex, float allFollowers, Transform target) {
        // allFollowers is a float, so index 2 of 3 gives two thirds of a full turn rather than 0.
        float angle = myIndex / allFollowers * Mathf.PI * 2; // lay followers euqally in a circle, depending on index
        Vector2 center = target.position;
        float time = Time.time * orbitSpeed + angle;
        float x_pos = Mathf.Cos(time) * orbitDistance + center.x;
        float y_pos = Mathf.Sin(time) * orbitDistance + center.y;
        transform.position = Vector2.Lerp(transform.position, new Vector2(x_pos, y_pos), Time.deltaTime * 3);
    }

    private void Update() {
        aliveTimer -= Time.deltaTime;

        if(aliveTimer <= 0f) {
            spellOwner.Despawn(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision) {
        Player p = collision.GetComponent<Player>();

        if (p != null) {
            p.TakeDamage(damage, spellOwner.Sender, false);
            spellOwner.Despawn(this);
        }

        // Checked separately from the player branch; each absorbed projectile is despawned through
        // its owner.
        PlayerProjectile proj = collision.GetComponent<PlayerProjectile>();

        if (proj != null) {
            proj.Owner.DespawnProjectile(proj);
            count--;

            if(count == 0) {
                spellOwner.Despawn(this);
            }
        }
    }
}
