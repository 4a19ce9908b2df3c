using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Spell logic for the Spiritual Ally
/// </summary>
public class SpiritualAllyMove : MonoBehaviour
{
    /// <summary>
    /// Private variable for the speed of the spirit
    /// </summary>
    [SerializeField]
    private float spiritSpeed = 1.5f;

    /// <summary>
    /// Private variable for the damage of the spirit
    /// </summary>
    [SerializeField]
    private int impactDamage = 5;

    /// <summary>
    /// Private variable for the prefab of the attack
    /// </summary>
    [SerializeField]
    private GameObject explodePrefab = null;

    /// <summary>
    /// Private variablr for a list of enemies the spirit is near
    /// </summary>
    private List<Enemy> enemiesInRange = new List<Enemy>();

    /// <summary>
    /// Private variable of the copy of the explosion
    /// </summary>
    private GameObject explodeCopy;

    /// <summary>
    /// Private variable for when the timer is over
    /// </summary>
    private float time;

    /// <summary>
    /// Private variable for the radius of attack
    /// </summary>
    [SerializeField, Range(0, 10)]
    private float rangeBeforeAttack = 5;

    /// <summary>
    /// Private variable for the sprite of the sprite
    /// </summary>
    private SpriteRenderer spriter;

    /// <summary>
    /// Method that initialize the spirit
    /// </summary>
    private void Start()
    {
        spriter = GetComponent<SpriteRenderer>();
        time = 8;
        // Spawns 0.8 to 1.5 units right of and above the player on each axis. GameManager.Player
        // must be set by Start.
        transform.position = GameManager.Player.transform.position + new Vector3(Random.Range(0.8f, 1.5f), Random.Range(0.8f, 1.5f));
    }

    /// <summary>
    /// Method move towards the enemy
    /// </summary>
    private void Update()
    {
        // Each enemy within range moves the spirit one step in turn. With two enemies in range it
        // can travel up to twice spiritSpeed times deltaTime in one frame.
        foreach (var item in GameManager.Instance.EnemiesInArena)
        {
            if (Vector2.Distance(transform.position, item.transform.position) < rangeBeforeAttack)
            {
                transform.position = Vector2.MoveTowards(transform.position, item.transform.position, spiritSpeed * Time.deltaTime);

                // Facing depends on which side of x = 0 the spirit stands, not on its direction of
                // travel.
                if (transform.position.x <= 0)
                {
                    spriter.flipX = true;
                }
                else
                {
                    spriter.flipX = false;
                }
            }
        }
        
        time -= Time.deltaTime;

        // The spirit is removed after eight seconds if it has not hit an enemy.
        if (time <= 0)
        {
            Destroy(gameObject);
            time = 8;
        }
    }

    /// <summary>
    /// Method that explodes on impact
    /// </summary>
    private void SpiritExplode()
    {
        for (int i = 0; i < enemiesInRange.Count; i++)
        {
            // Each enemy takes impactDamage once, with a one-element SpellElement array holding
            // the default value and no spell type.
            enemiesInRange[i].TakeDamage(impactDamage, new SpellElement[1], SpellType.None, false);
        }

        explodeCopy = Instantiate(explodePrefab);
        explodeCopy.transform.position = transform.position;
        enemiesInRange.Clear();
    }

    /// <summary>
    /// Method when the collider touches an enemy
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionEnter2D(Collision2D collision)
    {
        Enemy tempEnemy;
        if ((tempEnemy = collision.gameObject.GetComponent<Enemy>()) != null)
        {
            // The list is cleared in SpiritExplode and the spirit is destroyed right after, so
            // each explosion damages only the enemy just touched.
            enemiesInRange.Add(tempEnemy);
            SpiritExplode();
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Method when the collider moves away from the enemy
    /// </summary>
    /// <param name="collision"></param>
    private void OnCollisionExit2D(Collision2D collision)
    {
        Enemy tempEnemy;
        if ((tempEnemy = collision.gameObject.GetComponent<Enemy>()) != null)
        {
            enemiesInRange.Remove(tempEnemy);
        }
    }
}
