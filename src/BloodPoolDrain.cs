/*
 * Every 0.8 seconds, deals 20 damage to the player and to each ally inside this trigger and heals
 * the linked enemy 15 per victim. With the player and two allies in range, it heals 45 per tick.
 * Trigger enter and exit keep the set of victims current.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodPoolDrain : MonoBehaviour {

    [SerializeField] private Enemy parthaxParent;

    private bool playerInRange;
    private List<Ally> alliesInRange = new List<Ally>();
    private const float TIME = 0.8f; // Damage and heal interval
    private float timer = TIME;

    private void Update()
    {
        // The timer runs even with no one in range, so a newcomer can be hit at the very next
        // tick.
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = TIME;
            if (playerInRange)
            {
                GameManager.Player.TakeDamage(20, parthaxParent, false);
                parthaxParent.Heal(15f);
            }

            for (int i = 0; i < alliesInRange.Count; i++)
            {
                alliesInRange[i].TakeDamage(20f);
                parthaxParent.Heal(15f);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        Ally ally = collision.GetComponent<Ally>();

        // The player is tested first, so an object with both components counts only as the player.
        if (player != null)
            playerInRange = true;
        else if (ally != null)
            alliesInRange.Add(ally);
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Player player = collision.GetComponent<Player>();
        Ally ally = collision.GetComponent<Ally>();

        if (player != null)
            playerInRange = false;
        else if (ally != null)
            alliesInRange.Remove(ally);
    }
}
