/*
 * Enemy spell that appears after a delay, chases the player and damages them while in contact.
 * Init places it at the caster and attaches a fire damage zone with 30 damage to the caster at a
 * fixed local offset, so the zone follows the caster. OnSpawned and OnDespawned pair the
 * player-death subscription, and despawning also removes the attached zone.
 */
using UnityEngine;

public class ScorchingTornado : EnemySpell
{
    [SerializeField] private float waitTime = 1.5f;
    [SerializeField] private float damageTime = 0.8f;
    [SerializeField] private FireSpawnDamage closeEffect;
    [SerializeField] private SpriteRenderer spriter;
    [SerializeField] private Character movement;
    private bool playerInRange;
    private float damageTimer;
    private FireSpawnDamage effect;

    public override void Init(Vector2 vec, Enemy sender)
    {
        transform.position = sender.transform.position;
        effect = Instantiate(closeEffect);
        effect.Init(30);
        damageTimer = damageTime;
        effect.transform.SetParent(sender.transform);
        effect.transform.localPosition = new Vector2(0.8f, -0.14f);
    }

    // Update is called once per frame
    void Update()
    {
        // For the first waitTime seconds the sprite stays hidden and nothing moves; the sprite
        // appears on the frame the wait runs out.
        if(waitTime > 0)
        {
            waitTime -= Time.deltaTime;
            if(waitTime <= 0f)
            {
                spriter.enabled = true;
            }
        }
        else
        {
            movement.MoveDirection = GameManager.Player.transform.position - transform.position;
            movement.MoveAccel = 10;
            movement.MoveSpeed = 4.8f;
            movement.Movement();
            // With the default 0.8, a player inside takes 40 every 0.8 seconds.
            if(damageTimer > 0)
            {
                damageTimer -= Time.deltaTime;
                if(damageTimer <= 0)
                {
                    damageTimer = damageTime;
                    if (playerInRange)
                    {
                        GameManager.Player.TakeDamage(40);
                    }
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.GetComponent<Player>() != null)
        {
            playerInRange = true;
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Player>() != null)
        {
            playerInRange = false;
        }
    }

    public override void OnDespawned()
    {
        if(effect != null)
        {
            Destroy(effect.gameObject);
        }
        GameManager.Player.OnDeath -= DestroyGameObject;
    }
    public override void OnSpawned()
    {
        GameManager.Player.OnDeath += DestroyGameObject;
    }

    /// <summary>
    /// On player death the tornado is destroyed outright rather than returned to the pool.
    /// </summary>
    void DestroyGameObject()
    {
        Destroy(gameObject);
    }
}
