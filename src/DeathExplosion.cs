/*
 * Follows a spawned spell object and tracks enemies inside a circle trigger around it. When that
 * object's Health raises Ondeath, it plays an element-specific explosion and damages every tracked
 * enemy once. Start hooks the death event and sizes the trigger from the stack count, and Update
 * keeps the effect on the spell's position. The trigger callbacks maintain the enemy list that
 * Explode consumes and then clears.
 */
using System.Collections.Generic;
using UnityEngine;


public class DeathExplosion : SpellEffect
{

    #region Variables
    #region Bools
    [SerializeField] private int explosionDamage = 5;
    [SerializeField] private float explosionRadius = 1f;
    [SerializeField] private int extraDamageForEach = 3;
    [SerializeField] private float extraRangeForEach = 0.5f;

    
    [SerializeField] private List<GameObject> explodeEffectPrefabs;
    #endregion
    private List<Enemy> enemiesInRange = new List<Enemy>();
    #endregion


    #region KeyFunctions


    SpawnSpellObject s;
    private void Start()
    {
        // Requires spell to be a SpawnSpellObject carrying a Health component; the cast throws
        // otherwise.
        s = (SpawnSpellObject)spell;
        s.GetComponent<Health>().Ondeath += Explode;
        // The radius grows per stack: radius 1, 0.5 per stack and combinationAmount 2 give 2.
        GetComponent<CircleCollider2D>().radius = explosionRadius + extraRangeForEach * combinationAmount;
    }
    private void Update()
    {
        transform.position = spell.transform.position;
    }

    private void Explode()
    {
        // The spawned spell's element picks the prefab whose name contains the matching word. Any
        // other spell value spawns no visual but still deals the damage below.
        switch (s.Spell)
        {
            case SpellEnum.grootslang:

                GameObject f = Instantiate(explodeEffectPrefabs.Find(p => p.name.Contains("Earth")));
                f.transform.position = transform.position;
                // The scale is extraRangeForEach + 0.2 on both axes, so 0.5 gives 0.7.
                f.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.Cherufe:
                GameObject g = Instantiate(explodeEffectPrefabs.Find(p => p.name.Contains("Fire")));
                g.transform.position = transform.position;
                g.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.Lampetia:
                GameObject h = Instantiate(explodeEffectPrefabs.Find(p => p.name.Contains("Light")));
                h.transform.position = transform.position;
                h.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.Hrimthur:
                GameObject j = Instantiate(explodeEffectPrefabs.Find(p => p.name.Contains("Ice")));
                j.transform.position = transform.position;
                j.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.Reaper:
                GameObject i = Instantiate(explodeEffectPrefabs.Find(p => p.name.Contains("Blood")));
                i.transform.position = transform.position;
                i.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
            case SpellEnum.Charybdis:
                GameObject k = Instantiate(explodeEffectPrefabs.Find(p => p.name.Contains("Arcane")));
                k.transform.position = transform.position;
                k.transform.localScale = new Vector3(1 * extraRangeForEach + 0.2f, 1 * extraRangeForEach + 0.2f);
                break;
        }
        for (int i = 0; i < enemiesInRange.Count; i++)
        {
            // An enemy can appear in the list more than once, once per collider that entered. Only
            // its first entry is hit, so it takes damage once. The damage is explosionDamage plus
            // extraDamageForEach per stack: 5 + 3 * 2 = 11.
            if (enemiesInRange.IndexOf(enemiesInRange[i]) != i) continue;
            enemiesInRange[i].TakeDamage(explosionDamage + extraDamageForEach * combinationAmount, new SpellElement[1]);
        }
        // The list is cleared after use, so these entries are not damaged again by a later
        // Ondeath.
        enemiesInRange.Clear();
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy;
        if ((enemy = collision.GetComponent<Enemy>()) != null)
        {
            
            enemiesInRange.Add(enemy);
        }
    }


    private void OnTriggerExit2D(Collider2D collision)
    {
        Enemy enemy;
        if ((enemy = collision.GetComponent<Enemy>()) != null)
        {
            enemiesInRange.Remove(enemy);
        }
    }

    #endregion
}
