/*
 * Holds per-enemy tuning values as a serializable plain class, edited in the inspector and keyed
 * by a MachineMarker so EnemyInfoManager can find it. Each value has a getter only, so at runtime
 * this class lets the data be read but not changed.
 */
using UnityEngine;

[System.Serializable]
public class EnemyInfo {
    /// <summary>
    /// The key GetInfo matches on. Entries left at the EarthGolem default share that key, and only
    /// the first such entry is returned.
    /// </summary>
    [SerializeField] private MachineMarker enemyInfoMark = MachineMarker.EarthGolem;
    [SerializeField] private int maxHealth = 100;
    [SerializeField] private string enemyName;
    [SerializeField] private SpellElement element;
    /// <summary>
    /// Defaults give a new entry 100 health, 10 attack damage and one second between attacks.
    /// </summary>
    [SerializeField] private int attackDamage = 10;
    [SerializeField] private int specialDamage;
    [SerializeField] private float moveAccel;
    [SerializeField] private float moveSpeed;
    [SerializeField] private int coinsToSpawn;
    /// <summary>
    /// By default the targeting range of 6 is twice the attack range of 3 set below.
    /// </summary>
    [SerializeField] private float targetingRange = 6f;
    /// <summary>
    /// Death and attack animation times default to zero until set in the inspector, while the
    /// special attack animation time below defaults to 1.
    /// </summary>
    [SerializeField] private float deathAnimationTime;
    [SerializeField] private float attackAnimationTime;
    [SerializeField] private float timeBetweenAttacks = 1f;
    [SerializeField] private float specialAttackAnimationTime = 1f;
    [SerializeField] private float attackRange = 3f;
    [SerializeField] private float specialAttackRange;
    [SerializeField, Tooltip("If special is false all special named things wont matter")] private bool hasSpecialAttack;
    [SerializeField] private float attackAnimationDamageDelay;
    [SerializeField] private float timeBetweenSpecialAttacks;
    [SerializeField] private float specielAttackAnimationDamageDelay;
    public int MaxHealth {
        get {
            return maxHealth;
        }
    }

    public float MoveAccel {
        get {
            return moveAccel;
        }
    }

    public float MoveSpeed {
        get {
            return moveSpeed;
        }
    }

    public SpellElement Element {
        get {
            return element;
        }
    }

    public int AttackDamage {
        get {
            return attackDamage;
        }
    }

    public float AttackRange {
        get {
            return attackRange;
        }
    }

    public int CoinsToSpawn {
        get {
            return coinsToSpawn;
        }
    }

    public int SpecialDamage {
        get {
            return specialDamage;
        }
    }

    public float TargetingRange {
        get {
            return targetingRange;
        }
    }

    public bool HasSpecialAttack {
        get {
            return hasSpecialAttack;
        }
    }

    public MachineMarker EnemyInfoMark {
        get {
            return enemyInfoMark;
        }
    }

    public float SpecialAttackRange {
        get {
            return specialAttackRange;
        }
    }

    public float TimeBetweenAttacks {
        get {
            return timeBetweenAttacks;
        }
    }

    public float DeathAnimationTime {
        get {
            return deathAnimationTime;
        }
    }

    public float AttackAnimationTime {
        get {
            return attackAnimationTime;
        }
    }

    public float TimeBetweenSpecialAttacks {
        get {
            return timeBetweenSpecialAttacks;
        }
    }

    public float AttackAnimationDamageDelay {
        get {
            return attackAnimationDamageDelay;
        }
    }

    public float SpecialAttackAnimationTime {
        get {
            return specialAttackAnimationTime;
        }
    }

    /// <summary>
    /// Keeps the Speciel spelling of its field. Renaming that serialized field would drop its saved
    /// value in existing data unless Unity is told the old name.
    /// </summary>
    public float SpecielAttackAnimationDamageDelay {
        get {
            return specielAttackAnimationDamageDelay;
        }
    }
}
