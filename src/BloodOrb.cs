/*
 * Enemy orb that, once Init places it and arms its timer, fires pairs of bloodOrbCast shots,
 * passing the player's position each time. Rotation and Pulse let other code move it in an orbit
 * around a target or fire an eight-way burst. Update hands off from the long timer to a short
 * delay timer through castTimes. The orb destroys itself when the player's OnDeath fires,
 * subscribing in OnSpawned and unsubscribing in OnDespawned.
 */
using UnityEngine;

public class BloodOrb : EnemySpell {

    private int count = 2;

    private float time = 6f;

    private float delayTime = 0.5f;

    [SerializeField] private SpellCast bloodOrbCast;

    [SerializeField] private float orbitSpeed;

    [SerializeField] private float orbitDistance;

    [SerializeField] internal CircleCollider2D MyCol;

    private float timer = 0f;

    private Enemy sender;

    public override void Init(Vector2 vec, Enemy sender) {
        transform.position = vec;
        this.sender = sender;
        count = 2;
        timer = time;
    }

    public override void OnDespawned() {
        GameManager.Player.OnDeath -= DestroyGameObject;
    }

    public override void OnSpawned() {
        GameManager.Player.OnDeath += DestroyGameObject;
    }

    private void DestroyGameObject() {
        // A destroyed Unity object compares equal to null, so a stale subscription on a destroyed
        // orb only unsubscribes itself.
        if(this != null) {
            Destroy(gameObject);
        } else {
            GameManager.Player.OnDeath -= DestroyGameObject;
        }
    }

    private float delayTimer = 0f;

    private int castTimes = 0;

    public void Rotation(int myIndex, float allFollowers, Transform target) {
        if(transform != null) {
            // allFollowers is a float, so the division keeps its fraction: index 1 of 4 gives 0.25
            // * 2π = π/2.
            float angle = myIndex / allFollowers * Mathf.PI * 2; // lay followers euqally in a circle, depending on index
            Vector2 center = target.position;
            float time = Time.time * orbitSpeed + angle;
            float x_pos = Mathf.Cos(time) * orbitDistance + center.x;
            float y_pos = Mathf.Sin(time) * orbitDistance + center.y;
            // Lerping by deltaTime * 3 eases toward the orbit point instead of snapping to it.
            transform.position = Vector2.Lerp(transform.position, new Vector2(x_pos, y_pos), Time.deltaTime * 3);
        }
    }

    public void Pulse() {
        Vector2 vec = new Vector2(1, 0);
        // Random.Range with ints excludes its maximum, so the shared offset is a whole number from
        // -44 to 43, and the eight shots then differ by 45 each.
        float rand = UnityEngine.Random.Range(-44, 44);

        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(45 + rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(90 + rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(135 + rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(180 + rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(225 + rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(270 + rand), sender, transform, false);
        bloodOrbCast.CastSpell(this.transform.position, vec.Rotate(315 + rand), sender, transform, false);
    }

    public bool DespawnObject(BoolHolder boolHolder) {
        // WorkDone lets only the first handler that shares this BoolHolder do the work.
        if (boolHolder.WorkDone) {
            return false;
        }

        boolHolder.WorkDone = true;

        sender.ShouldTakeDamage -= DespawnObject;
        Destroy(gameObject);

        return false;
    }

    private void Update() {
        if (timer > 0) {
            timer -= Time.deltaTime;

            // With the defaults the first cast fires 6 s after Init and the second 0.5 s later,
            // which reloads timer, so pairs repeat every 6.5 s.
            if (timer <= 0) {
                castTimes = 1;
                delayTimer = delayTime;

                bloodOrbCast.CastSpell(this.transform.position, GameManager.Player.transform.Pos2D(), sender, transform, true);
            }
        }

        if (castTimes > 0) {
            delayTimer -= Time.deltaTime;

            if (delayTimer <= 0) {
                timer = time;
                castTimes--;
                delayTimer = delayTime;

                bloodOrbCast.CastSpell(this.transform.position, GameManager.Player.transform.Pos2D(), sender, transform, true);
            }
        }
    }
}
