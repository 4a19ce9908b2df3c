using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Manager that stores static SpellObjectStats
/// </summary>

[CreateAssetMenu(fileName = "SpellInfoManager", menuName = "SpellInfoManager", order = 1)]
public class SpellInfoManager : ScriptableObjectManager
{
    /// <summary>
    /// Private variable for TrapSpellObjectStats in list
    /// </summary>
    [SerializeField]
    private List<TrapSpellObjectStats> trapStats = null;

    /// <summary>
    /// Private variable for SpawnSpellObjectStats in list
    /// </summary>
    [SerializeField]
    private List<SpawnSpellObjectStats> spawnStats = null;

    /// <summary>
    /// Private variable for StrikeSpellObjectStats in list
    /// </summary>
    [SerializeField]
    private List<StrikeSpellObjectStats> strikeStats = null;

    /// <summary>
    /// Private variable for FollowerSpellObjectStats in list
    /// </summary>
    [SerializeField]
    private List<FollowerSpellObjectStats> followerStats = null;

    /// <summary>
    /// Private variable for ProjectileSpellObjectStats in list
    /// </summary>
    [SerializeField]
    private List<ProjectileSpellObjectStats> projectileStats = null;

    /// <summary>
    /// Private variable for ContinuationSpellObjectStats in list
    /// </summary>
    [SerializeField]
    private List<ContinuationSpellObjectStats> continuationStats = null;

    /// <summary>
    /// Elemental spell cost
    /// </summary>
    [SerializeField]
    private int elementalDamage = 5;

    /// <summary>
    /// Private variable for spellObjectStats in list
    /// </summary>
    private List<SpellObjectStats> sos = new List<SpellObjectStats>();

    /// <summary>
    /// Private variable for the object itself
    /// </summary>
    private static SpellInfoManager instance;
    /// <summary>
    /// Combined view of all six stat lists, built on first read in this order: trap, spawn, strike,
    /// follower, projectile, continuation.
    /// </summary>
    public ReadOnlyCollection<SpellObjectStats> AllSpellObjects
    {
        get
        {
            // The cache is filled only while empty, so entries added to a separate list later
            // never appear here. If all six lists are empty, the fill runs again on every read. A
            // null list throws here.
            if (sos.Count == 0)
            {
                sos.AddRange(trapStats.ToArray());
                sos.AddRange(spawnStats.ToArray());
                sos.AddRange(strikeStats.ToArray());
                sos.AddRange(followerStats.ToArray());
                sos.AddRange(projectileStats.ToArray());
                sos.AddRange(continuationStats.ToArray());
            }
            // The wrapper shares the cached list, so callers can read it but cannot add or remove
            // entries. The stat objects themselves remain mutable.
            return sos.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for elementalDamage
    /// </summary>
    public int ElementalDamage
    {
        get
        {
            return elementalDamage;
        }
    }

    /// <summary>
    /// Public Property for trapStats
    /// </summary>
    public ReadOnlyCollection<TrapSpellObjectStats> TrapStats
    {
        get
        {
            // Each stats property wraps the serialized list itself, so later edits to that list
            // show through the wrapper.
            return trapStats.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for spawnStats
    /// </summary>
    public ReadOnlyCollection<SpawnSpellObjectStats> SpawnStats
    {
        get
        {
            return spawnStats.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for strikeStats
    /// </summary>
    public ReadOnlyCollection<StrikeSpellObjectStats> StrikeStats
    {
        get
        {
            return strikeStats.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for followerStats
    /// </summary>
    public ReadOnlyCollection<FollowerSpellObjectStats> FollowerStats
    {
        get
        {
            return followerStats.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for projectileStats
    /// </summary>
    public ReadOnlyCollection<ProjectileSpellObjectStats> ProjectileStats
    {
        get
        {
            return projectileStats.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for continuationStats
    /// </summary>
    public ReadOnlyCollection<ContinuationSpellObjectStats> ContinuationStats
    {
        get
        {
            return continuationStats.AsReadOnly();
        }
    }

    /// <summary>
    /// Public Property for instance of the object
    /// </summary>
    public static SpellInfoManager Instance
    {
        get
        {
            return instance;
        }
    }

    /// <summary>
    /// Method that initialize the scriptable object
    /// </summary>
    public override void Init()
    {
        // Instance stays null until Init runs, so readers such as Ally.Awake need Init to have
        // been called first. A later Init on another asset replaces it.
        instance = this;
    }
}
