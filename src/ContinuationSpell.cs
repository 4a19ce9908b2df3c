/*
 * Runs a continuation spell's active area for two seconds, then despawns its owning
 * ContinuationSpellObject. The owner calls Init and then activates this object, so OnEnable can
 * read the owner's spell to place the area and mark the player as casting. Trigger callbacks
 * forward enemy shots to the owner's delegates and damage each enemy once per entry. OnDestroy
 * clears the player's casting flag.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ContinuationSpell : MonoBehaviour
{
    #region Private Fields
    /// <summary>
    /// Enemies now overlapping the area. An enemy in this list is not damaged again until it leaves
    /// and re-enters.
    /// </summary>
    private List<Enemy> enemiesInsideRange = new List<Enemy>();
    private float tickTimer;
    private float tickTime;
    private ContinuationSpellObject owner;
    private int cost;
    private SpellEnum spell;
    #endregion
    #region Functions

    public void Init(SpellObject owner, SpellEnum spell, float tickRate, int cost)
    {
        this.owner = (ContinuationSpellObject)owner;
        this.spell = spell;
        tickTimer = tickRate;
        this.cost = cost;
        // The lifetime is two seconds on every Init, whatever tickRate is, and Update counts it
        // down.
        tickTime = 2;
        enemiesInsideRange.Clear();
    }

    void OnEnable()
    {
        // Firenova stays where the owner placed it, half a unit lower: OnSpawned zeroes the local
        // position first, so it ends at y = -0.5. Other spells are re-parented to the player and
        // centred on it, so they follow the player.
        if(owner.Spell == SpellEnum.Firenova)
        {
            transform.localPosition = new Vector3(transform.localPosition.x, transform.localPosition.y - 0.5f, transform.localPosition.z);
            GameManager.Player.ContinuationSpellActive = true;
        }
        else
        {
            transform.SetParent(GameManager.Player.transform, false);
            transform.localPosition = Vector3.zero;
            GameManager.Player.ContinuationSpellActive = true;
        }
    }

    void Update()
    {
        if (tickTime <= 0)
        {
            // Despawning the owner runs its OnDespawned, which deactivates this object and clears
            // the player's casting state.
            UnityObjectPool.Despawn(owner);
        }
        tickTime -= Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("EnemyShot"))
        {
            owner.OnCollisionWithShot?.Invoke(collision.gameObject);
        }

        var enemy = collision.GetComponent<Enemy>();
        // The Unity object check skips colliders that have no Enemy. The list check stops a second
        // trigger from damaging an enemy that is still inside.
        if (enemy && !enemiesInsideRange.Contains(enemy))
        {
            owner.OnCollisionWithEnemy?.Invoke(enemy);
            enemiesInsideRange.Add(enemy);
            owner.DamageEnemy(enemy, 1);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        var enemy = collision.GetComponent<Enemy>();
        if (enemy != null)
        {
            enemiesInsideRange.Remove(enemy);
        }
    }

    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing && GameManager.Player)
        {
            // Skipped during application shutdown or once the player no longer exists.
            GameManager.Player.ContinuationSpellActive = false;
        }
    }
    #endregion
}
