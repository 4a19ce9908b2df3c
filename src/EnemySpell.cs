/*
 * Base for pooled enemy spells. It holds the inspector-set spell identity, a RuneDamage bonus that
 * runes can set, and the spell's stats. Unless a subclass has already filled stats, they are
 * looked up by spell in SpellInfoManager's AllSpellObjects the first time Cooldown, ChannelingTime
 * or DamagePlayer needs them. Subclasses supply Init and the pool callbacks.
 */
using UnityEngine;

public abstract class EnemySpell : MonoBehaviour, IPoolableUnityObject {
    [SerializeField] private SpellType spellType;

    [SerializeField] protected SpellEnum spell;

    [SerializeField] private int maxDmgVariation = 5;

    internal int RuneDamage;

    private int prefabID;
    private bool sceneBound;

    /// <summary>
    /// Unity's overloaded null check makes this return null once the component or its object is
    /// destroyed.
    /// </summary>
    public GameObject GameObject { get { return this == null || gameObject == null ? null : gameObject; } }

    public int PrefabID { get { return this.prefabID; } set { this.prefabID = value; } }

    public bool SceneBound { get { return sceneBound; } set { sceneBound = value; } }
    public Transform Owner { get; set; }

    public SpellEnum Spell => spell;

    public SpellType SpellType => spellType;

    public abstract void Init(Vector2 vec, Enemy sender);

    public float Cooldown {
        get {
            if (stats == null) {
                stats = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell);
            }

            return stats.Cooldown;
        }
    }

    public float ChannelingTime {
        get {
            if (stats == null) {
                stats = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell);
            }

            return stats.ChannelingTime;
        }
    }

    protected SpellObjectStats stats;

    internal void DamagePlayer(Player player, Enemy user, int extramodification) {
        if (stats == null) {
            stats = SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == spell);
        }

        // Trace: at level 7, extramodification 6 becomes 6 - 3 = 3, the level is capped to 5, and
        // with EnemyDamage 20 and no bonuses damage is 20 - 5 - 3 = 12. With extramodification 2
        // the result is -1, which is ignored, giving 15.
        int playerLvl = PlayerInfo.Instance.CurrentLvl;

        extramodification -= (int) ((float) playerLvl / 2);

        int otherDamage = 0;
        if(user != null) {
            if(user.TargetMachine == MachineMarker.Terrarian ||
           user.TargetMachine == MachineMarker.Ashbel ||
           user.TargetMachine == MachineMarker.Elymas ||
           user.TargetMachine == MachineMarker.Neve ||
           user.TargetMachine == MachineMarker.Parthax) {
                otherDamage = user.MyInfo.AttackDamage;
            }
        }

        // The cap applies only after the uncapped level has already reduced extramodification.
        if (playerLvl > maxDmgVariation) {
            playerLvl = maxDmgVariation;
        }

        if (extramodification < 0) {
            player.TakeDamage((int) stats.EnemyDamage - playerLvl + RuneDamage + otherDamage, user, false);
        } else {
            player.TakeDamage((int) stats.EnemyDamage - playerLvl - extramodification + RuneDamage + otherDamage, user, false);
        }
    }

    public abstract void OnSpawned();

    public abstract void OnDespawned();
}
