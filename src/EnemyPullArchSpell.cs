/*
 * Drags every ally in the arena and the player toward the arch each frame. Every 1.2 seconds it
 * deals 40 damage to the player and to each ally inside its trigger. Trigger enter and exit keep
 * the in-range player flag and the ally list current, and entering plays the Attack animation. It
 * subscribes to the player's death in OnSpawned and unsubscribes in OnDespawned; when the player
 * dies, it destroys the object instead of returning it to the pool.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyPullArchSpell : EnemySpell
{
    [SerializeField]
    private float pullForce = 10f;

    private Animator anim;
    private bool playerInRange = false;
    private float tickTimer = 1.2f;

    private List<Ally> alliesInRange = new List<Ally>();

    private void Awake()
    {
        anim = GetComponent<Animator>();
    }

    public override void Init(Vector2 vec, Enemy sender)
    {
        // vec is ignored: the arch always sits at (0, 0.5).
        gameObject.transform.position = new Vector2(0f, 0.5f);
    }

    public override void OnDespawned()
    {
        GameManager.Player.OnDeath -= DestroyGameObject;
    }

    public override void OnSpawned()
    {
        GameManager.Player.OnDeath += DestroyGameObject;
    }

    private void DestroyGameObject()
    {
        Destroy(gameObject);
    }

    private void Update()
    {
        for (int i = 0; i < GameManager.Instance.AlliesInArena.Count; ++i)
        {
            var ally = GameManager.Instance.AlliesInArena[i];
            ally.Anim.Play("Idle");
            // Allies are held in Idle and stepped at most 0.1 units per frame toward the arch,
            // regardless of frame time.
            ally.transform.position = Vector2.MoveTowards(ally.transform.Pos2D(), transform.position, 0.1f);
        }

        var dir = (Vector2)transform.position - (Vector2)GameManager.Player.transform.position;
        // dir points from the player to the arch. With pullForce 10 at 60 fps, each frame adds 12
        // * 10 / 60 = 2 units of movement.
        PlayerDefault.Instance.Movement += dir.normalized * 12f * pullForce * Time.deltaTime;

        tickTimer -= Time.deltaTime;

        if(tickTimer <= 0f)
        {
            // tickTimer is set only by its field initialiser and here, so a reused instance keeps
            // the leftover time instead of restarting at 1.2.
            tickTimer = 1.2f;
            if(playerInRange == true)
            {
                GameManager.Player.TakeDamage(40, null);
            }

            for(int i = 0; i < alliesInRange.Count; ++i)
            {
                alliesInRange[i].TakeDamage(40f);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Ally is tested first, so an object with both components counts only as an ally.
        if(collision.GetComponent<Ally>() is Ally ally && ally != null)
        {
            alliesInRange.Add(ally);

            anim.SetTrigger("Attack");
        }
        else if(collision.GetComponent<Player>() != null)
        {
            playerInRange = true;

            anim.SetTrigger("Attack");
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Ally>() is Ally ally && ally != null)
        {
            alliesInRange.Remove(ally);
        }
        else if (collision.GetComponent<Player>() != null)
        {
            playerInRange = false;
        }
    }
}
