/*
 * Spawns a pulse at the caster that widens its capsule collider for time seconds and then returns
 * to the pool. When a non-trigger player collider enters, the player takes the stats' enemy
 * damage. An entering player projectile is removed when the EnemyProtector's Invoke returns true.
 */
using UnityEngine;

public class EnemyPulseSpell : EnemySpell
{
    [SerializeField]
    private float time = 3f;

    private float timer;

    private Vector2 targetSize = new Vector2(18.75f, 8.7f);

    private Enemy sender;
    private EnemyProtector rune;
    private CapsuleCollider2D col;
    private ContinuationSpellObjectStats sInfo;

    public override void Init(Vector2 vec, Enemy sender)
    {
        this. sender = sender;
        transform.position = sender.transform.position;

        sInfo = SpellInfoManager.Instance.ContinuationStats.Find(s => s.Spell == spell);
    }

    private void Start()
    {
        rune = GetComponent<EnemyProtector>();
        col = GetComponent<CapsuleCollider2D>();
    }

    public override void OnDespawned()
    {
        // Restores the starting size so the next spawn grows again from 9 by 6.
        col.size = new Vector2(9f, 6f);
    }

    public override void OnSpawned()
    {
        timer = time;
    }

    private void Update()
    {
        timer -= Time.deltaTime;

        // The Lerp factor timer * deltaTime shrinks as time runs out: 3 s left at 0.016 s gives
        // 0.048. Vector2.Lerp clamps it to 0 once timer goes negative.
        col.size = Vector2.Lerp(col.size, targetSize, timer * Time.deltaTime);

        if (timer <= 0)
        {
            UnityObjectPool.Despawn(this);
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player's solid colliders cause damage; its trigger colliders are ignored.
        if(!collision.isTrigger)
        {
            if(collision.GetComponent<Player>() != null)
            {
                GameManager.Player.TakeDamage((int)sInfo.EnemyDamage, sender);
            }
        }

        if(collision.GetComponent<PlayerProjectile>() is PlayerProjectile playerProjectile && playerProjectile)
        {
            if(rune.Invoke(this))
            {
                playerProjectile.Owner.DespawnProjectile(playerProjectile);
            }
        }
    }
}
