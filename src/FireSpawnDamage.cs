/*
 * Damage zone that hurts whatever stands in its 2D trigger on a fixed tick. With player set it
 * hits enemies with fire-element damage; otherwise it hits the player, or the allies inside when
 * the player is not there. Trigger enter and exit keep the target lists and the player flag
 * current, Update applies damage every fireDamageTime seconds, and the zone destroys itself when
 * the player dies. Init supplies the damage amount before the first tick.
 */
using System.Collections.Generic;
using UnityEngine;

public class FireSpawnDamage : MonoBehaviour
{
    [SerializeField] private bool player = true;
    [SerializeField] private float fireDamageTime = 0.8f;
    private float damage;
    private bool playerInRange;
    /// <summary>
    /// Starts at zero, so the first Update already counts as a tick and hits anything inside.
    /// </summary>
    private float fireDamageTimer;
    private List<Ally> alliesInRange = new List<Ally>();
    private List<Enemy> enemiesInRange = new List<Enemy>();

    public void Init(float damage)
    {
        this.damage = damage;
    }

    private void Start()
    {
        GameManager.Player.OnDeath += DestroyGameobject;
    }

    private void DestroyGameobject()
    {
        Destroy(gameObject);
    }

    // Update is called once per frame
    private void Update()
    {
        fireDamageTimer -= Time.deltaTime;
        if(fireDamageTimer <= 0f)
        {
            fireDamageTimer = fireDamageTime;
            if (player)
            {
                // Walks backwards so that RemoveAt on a null or dying enemy does not shift an
                // entry that is still to be visited.
                for (int i = enemiesInRange.Count - 1; i >= 0; i--)
                {
                    if (enemiesInRange[i] == null || enemiesInRange[i].ActiveState == EnemyDeath.Instance)
                    {
                        enemiesInRange.RemoveAt(i);
                        continue;
                    }
                    enemiesInRange[i].TakeDamage(damage, new SpellElement[] { SpellElement.Fire });
                }
            }
            else
            {
                // While the player is inside, the tick hits only the player and returns, so allies
                // in the fire take no damage on that tick.
                if (playerInRange)
                {
                    // The damage is truncated to int for the player, for example 30.9 becomes 30,
                    // while allies and enemies receive the float value.
                    GameManager.Player.TakeDamage((int)damage, null, false);
                    return;
                }
                for(int i = 0; i < alliesInRange.Count; i++)
                {
                    alliesInRange[i].TakeDamage(damage);
                }
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (player)
        {
            // Only solid colliders count; trigger colliders of other objects are ignored on both
            // enter and exit.
            if (collision.isTrigger == false)
            {
                if (collision.TryGetComponent(out Enemy enemy))
                {
                    // Dying enemies are not added, and an enemy that dies inside the fire is
                    // dropped from the list.
                    if (enemy.ActiveState != EnemyDeath.Instance)
                    {
                        enemy.AffectedByArchSpell = true;
                        enemiesInRange.Add(enemy);
                    }
                }
            }
        }
        else
        {
            if (collision.isTrigger == false)
            {
                if (collision.GetComponent<Player>() != null)
                {
                    playerInRange = true;
                    // Entering hits the player at once, on top of the regular ticks.
                    GameManager.Player.TakeDamage((int)damage, null, false);
                }
                else if(collision.TryGetComponent(out Ally ally))
                {
                    alliesInRange.Add(ally);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (player)
        {
            if (collision.isTrigger == false)
            {
                if (collision.TryGetComponent(out Enemy enemy))
                {
                    enemiesInRange.Remove(enemy);
                }
            }
        }
        else
        {
            if (collision.isTrigger == false)
            {
                if (collision.GetComponent<Player>() != null)
                {
                    playerInRange = false;
                }
                else if(collision.TryGetComponent(out Ally ally))
                {
                    alliesInRange.Remove(ally);
                }
            }
        }
    }

    private void OnDestroy()
    {
        // Removes the handler so that a destroyed zone is not called on a later player death.
        if (Singleton.IsApplicationClosing == false && GameManager.Player != null)
        {
            GameManager.Player.OnDeath -= DestroyGameobject;
        }
    }
}
