/*
 * Keeps a snowflake above an enemy that, on each tick, freezes every other enemy inside its
 * trigger area that doesn't already carry a freeze effect. Trigger enter and exit keep
 * enemiesInRange current. Tick searches each listed enemy's hierarchy for a clone of the freeze
 * prefab and creates one as its child only if none is found.
 */
using System.Collections.Generic;
using UnityEngine;

public class SnowflakeStatusEffect : StatusEffect
{

    /// <summary>
    /// An enemy is added on every trigger enter, so one with two colliders can be listed twice. The
    /// clone check in Tick then stops it from getting a second freeze.
    /// </summary>
    List<Enemy> enemiesInRange = new List<Enemy>();

    [SerializeField]
    FreezeStatusEffect freezeStatusPrefab;

    private void Start()
    {
        if (Target)
        {
            transform.localPosition = new Vector2(0, 0.6f);
        }
    }

    protected override void Tick()
    {
        for (int i = 0; i < enemiesInRange.Count; i++)
        {
            // Instantiate names each copy after the prefab with "(Clone)" appended, which is the
            // name FindChildFromParent looks for.
            if (FindChildFromParent(enemiesInRange[i].transform, freezeStatusPrefab.name) == null)
            {
                FreezeStatusEffect freezeObject = Instantiate(freezeStatusPrefab);
                // Parenting the freeze to the enemy is what lets later ticks find it in that
                // enemy's hierarchy.
                freezeObject.transform.SetParent(enemiesInRange[i].transform);

                freezeObject.transform.localPosition = Vector2.zero;

                freezeObject.Init(null, enemiesInRange[i], 0, 0.0f, 0, null);
            }
        }
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();

        if (enemy != null && enemy != Target)
        {
            enemiesInRange.Add(enemy);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Enemy enemy = collision.GetComponent<Enemy>();

        if (enemy != null && enemy != Target)
        {
            enemiesInRange.Remove(enemy);
        }
    }

    /// <summary>
    /// Searches the whole subtree depth-first and returns the first child named childName plus
    /// "(Clone)", or null if there is none.
    /// </summary>
    private GameObject FindChildFromParent(Transform parent, string childName)
    {
        GameObject retVal = null;

        foreach (Transform t in parent)
        {
            if (t.name == childName + "(Clone)")
            {
                return t.gameObject;
            }
            retVal = FindChildFromParent(t, childName);
            if (retVal != null)
            {
                return retVal;
            }
        }
        return retVal;
    }
}
