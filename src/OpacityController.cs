/*
 * Makes a sprite half-transparent while the player or any enemy has a non-trigger collider inside
 * this trigger, and restores full opacity once none remain. It tracks the player with a flag and
 * enemies with a list.
 */
using System.Collections.Generic;
using UnityEngine;

public class OpacityController : MonoBehaviour
{
    [SerializeField]
    private SpriteRenderer spriteRenderer;

    List<Enemy> enemiesInRange = new List<Enemy>();

    bool playerInbound = false;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {

            if (collision.CompareTag("Player"))
            {
                playerInbound = true;
                spriteRenderer.color = new Color(1, 1, 1, 0.5f);

            }
            else if (collision.CompareTag("Enemy"))
            {
                // Each enter adds one entry and each exit removes one matching entry, so an enemy
                // that enters and leaves several times stays balanced.
                enemiesInRange.Add(collision.GetComponent<Enemy>());
                spriteRenderer.color = new Color(1, 1, 1, 0.5f);
            }
        }
    }

    public void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            if (collision.CompareTag("Player"))
            {
                playerInbound = false;

            }
            else if (collision.CompareTag("Enemy") && !collision.isTrigger)
            {
                enemiesInRange.Remove(collision.GetComponent<Enemy>());
            }

            // This check runs on every non-trigger exit, including untagged colliders, and only
            // restores opacity when nothing is tracked.
            if (!playerInbound && enemiesInRange.Count == 0)
            {
                spriteRenderer.color = new Color(1, 1, 1, 1);
            }
        }

    }

}
