/*
 * Drives a tornado that pathfinds toward living arena enemies and burns those touching it. Start
 * and Update keep the AIPath target list in step with GameManager's EnemiesInArena, registering
 * RemoveEnemy with EnemyDeath so dead enemies drop out of both lists. An enemy takes fire damage
 * at once on contact, then every damageDelay seconds while it stays inside. The tornado destroys
 * itself when the player dies, and OnDestroy unregisters its callbacks from the player and from
 * the enemies still in the arena.
 */
using System.Collections.Generic;
using Pathfinding;
using UnityEngine;

public class RandomTornadoMovement : MonoBehaviour
{
    [SerializeField] private AIPath aiPath;
    /// <summary>
    /// Enemies now touching the tornado; each one is damaged on every tick.
    /// </summary>
    private List<Enemy> enemiesInRange = new List<Enemy>();
    /// <summary>
    /// Starts at zero, so the first Update already deals a damage tick.
    /// </summary>
    private float timer;
    private float damageDelay = 1.5f;
    private float damage;

    #region Functions
    public void Init(float damage)
    {
        this.damage = damage;
    }

    void Start()
    {
        GameManager.Player.OnDeath += DestroyGameobject;
        for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
        {
            // Dead enemies and transforms already targeted are skipped, so each enemy is added and
            // registered at most once.
            if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance && !aiPath.targets.Contains(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform))
            {
                aiPath.targets.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform);
                EnemyDeath.Instance.AddOnDeathEnter(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], RemoveEnemy);
            }
        }
    }

    void Update()
    {
        // The first arena enemy being in the spawning state is taken as a new wave arriving.
        // Movement and search are paused while the newly spawned enemies are added as targets.
        if (UnitySingleton<GameManager>.Instance.EnemiesInArena.Count > 0 && UnitySingleton<GameManager>.Instance.EnemiesInArena[0].ActiveState.StateType == typeof(EnemySpawning))
        {
            aiPath.canMove = false;
            aiPath.canSearch = false;
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
            {
                if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance && !aiPath.targets.Contains(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform))
                {
                    aiPath.targets.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform);
                    EnemyDeath.Instance.AddOnDeathEnter(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], RemoveEnemy);
                }
            }
            aiPath.canMove = true;
            aiPath.canSearch = true;
        }

        // Speed is forced to 3 every frame, overriding any value set elsewhere.
        aiPath.speed = 3;
        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = damageDelay;
            // Iterating from the end keeps the remaining indexes valid if an enemy leaves the list
            // during the loop.
            for (int i = enemiesInRange.Count - 1; i >= 0; i--)
            {
                enemiesInRange[i].TakeDamage(damage, 
                    new[]{SpellElement.Fire});
            }
        }
    }

    void DestroyGameobject()
    {
        Destroy(gameObject);
    }

    void RemoveEnemy(Enemy enemy)
    {
        aiPath.targets.Remove(enemy.transform);
        enemiesInRange.Remove(enemy);
        // The death callback unregisters itself, so it fires once per enemy.
        EnemyDeath.Instance.RemoveOndeathAction(enemy, RemoveEnemy);
    }

    void OnDestroy()
    {
        for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
        {
            EnemyDeath.Instance.RemoveOndeathAction(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], RemoveEnemy);
        }
        GameManager.Player.OnDeath -= DestroyGameobject;
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            var enemyColideres = collision.GetComponent<Enemy>();
            var enemy = enemyColideres;
            if (enemyColideres != null)
            {
                // Dead enemies are ignored; a living one takes damage right away on entry and
                // again on each tick.
                if (enemy.ActiveState != EnemyDeath.Instance)
                {
                    enemy.AffectedByArchSpell = true;
                    enemy.TakeDamage(damage, new[]{SpellElement.Fire});
                    enemiesInRange.Add(enemy);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.isTrigger)
        {
            var enemyColideres = collision.GetComponent<Enemy>();
            var enemy = enemyColideres;
            if (enemyColideres != null)
            {
                // Targets that die are removed by RemoveEnemy; any enemy leaving, dead or not, is
                // removed here.
                enemiesInRange.Remove(enemy);
            }
        }
    } 
    #endregion
}
