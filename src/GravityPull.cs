/*
 * Creates a pull field. Enemies entering it are switched to the EnemyGravityPull state, held in
 * place and damaged every tickRate seconds, while tagged props and coins inside it are dragged
 * toward its centre. Awake registers it as the game's active arch spell. Update runs the ticks,
 * the expiry and the pulling, and OnDestroy lets the shared EnemyGravityPull state end.
 */
using System.Collections.Generic;
using UnityEngine;


public class GravityPull : ArchSpell
{
    #region Variables
    #region Prefabs
    #endregion
    private List<Enemy> enemiesInRange = new List<Enemy>();
    private List<GameObject> objectToPull = new List<GameObject>();
    #endregion


    #region UI/Misc
    private float screenEffectTimer;
    private float tickTimer;
    private bool pullEverythingIn = false;
    #endregion

    #region KeyFunctions
    private void Awake()
    {
        // Awake places it at the cursor, but Start then moves it to the world origin, which is
        // where it sits while running.
        transform.position = GameManager.Cursor.Position;
        GameManager.Instance.ActiveArchspell = this;
    }

    void Start()
    {
        tickTimer = tickRate;

        transform.position = Vector2.zero;

    }


    void Update()
    {
        tickTimer -= Time.deltaTime;
        effectTime -= Time.deltaTime;
        if (tickTimer <= 0.0f)
        {
            tickTimer = tickRate;

            for (int i = 0; i < enemiesInRange.Count; i++)
            {
                if (enemiesInRange[i] != null)
                {
                    // Damage is divided by the number of ticks left, so each tick grows as
                    // effectTime shrinks. Example: Damage 10, 2 s left, tickRate 0.5 gives 2.5;
                    // with 0.5 s left it gives 10. At effectTime 0 or below the divisor is one tick.
                    enemiesInRange[i].TakeDamage(Damage / (effectTime > 0 ? effectTime / tickRate : 1f), new[] {SpellElement.Arcane});
                }
            }
        }

        if (effectTime <= 0)
        {
            // On expiry only living enemies lose the flag. Destroy is deferred to the end of the
            // frame, so the pull code below still runs once more.
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = false;
                }
            }
            Destroy(gameObject);
        }

        // Any prop or coin leaving clears pullEverythingIn for all of them. OnTriggerStay2D sets
        // it again on the next physics step while others remain inside.
        if (pullEverythingIn)
        {
            foreach (GameObject o in objectToPull)
            {
                // Objects move up to 0.1 units per Update call, so their speed depends on frame
                // rate.
                o.transform.position = Vector2.MoveTowards(o.transform.Pos2D(), transform.position, 0.1f);
            }
        }
    }

    private void OnDestroy()
    {
        // Tells the shared enemy state that the pull is over. OnTriggerEnter2D sets this back to
        // false whenever a new enemy is caught.
        EnemyGravityPull.Instance.ReadyToExit = true;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            Enemy enemy = collision.GetComponent<Enemy>();
            if (enemy != null && enemy.ActiveState != EnemyDeath.Instance)
            {
                enemy.AffectedByArchSpell = true;
                // Immobilization lasts for whatever effectTime is left when the enemy enters. The
                // shared state's pull point becomes this object's current position.
                enemy.ImmobilizedTimer = effectTime;
                enemy.MachineInstance.ChangeState(EnemyGravityPull.Instance, enemy);
                enemiesInRange.Add(enemy);
                EnemyGravityPull.Instance.ReadyToExit = false;
                EnemyGravityPull.Instance.PointOfGravity = transform.Pos2D();
            }
        }

        if (collision.isTrigger && collision.tag == "Props")
        {
            pullEverythingIn = true;
            // The Contains check keeps each object listed once, since OnTriggerStay2D repeats this
            // every physics step.
            if (!objectToPull.Contains(collision.gameObject))
            {
                objectToPull.Add(collision.gameObject);
            }
        }
        else if (collision.isTrigger && collision.tag == "Coin")
        {
            pullEverythingIn = true;
            if (!objectToPull.Contains(collision.gameObject))
            {
                objectToPull.Add(collision.gameObject);
            }
        }
    }

    private void OnTriggerStay2D(Collider2D collision)
    {

        if (collision.isTrigger && collision.tag == "Props")
        {
            pullEverythingIn = true;
            if (!objectToPull.Contains(collision.gameObject))
            {
                objectToPull.Add(collision.gameObject);
            }
        }
        else if (collision.isTrigger && collision.tag == "Coin")
        {
            pullEverythingIn = true;
            if (!objectToPull.Contains(collision.gameObject))
            {
                objectToPull.Add(collision.gameObject);
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Enemy enemy;
        // Enemies are removed on exit without the trigger or death checks used on entry; Remove
        // does nothing for an enemy that was never added.
        if ((enemy = collision.GetComponent<Enemy>()) != null)
        {
            enemiesInRange.Remove(enemy);
        }
        if (collision.isTrigger && collision.tag == "Props")
        {
            pullEverythingIn = false;
            objectToPull.Remove(collision.gameObject);
        }
        else if (collision.isTrigger && collision.tag == "Coin")
        {
            pullEverythingIn = false;
            objectToPull.Remove(collision.gameObject);
        }
    }

    #endregion
}
