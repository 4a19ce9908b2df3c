/*
 * Rune that applies a status effect to each enemy its spell hits, scaled by how many runes are
 * stacked, unless the enemy already carries that effect. Init must run first, because it
 * subscribes EnemyHit to the spell's event and sets the scaled values.
 */
using UnityEngine;

public class StatusGiverRune : RuneObject
{
    [SerializeField]
    private SatusEffectRunesEnum rune;
    [SerializeField]
    private StatusEffect statusEffectPrefab;
    [SerializeField]
    private int extraTicksForeachStackInCombination = 3;
    /// <summary>
    /// Value between 0 and 1. so 0.5 will be 50% chance to come on
    /// </summary>
    [SerializeField]
    [Tooltip("Value between 0 and 1. so 0.5 will be 50% chance to come on")]
    private float extraChanceForeachStackInCombination = 0.1f;
    [SerializeField]
    private int extraDamageForEachTickForeachStackInCombination = 2;
    private int extraTicks;
    private float extraChance;
    private int combinationAmount;
    private SpellObject targetSpell;
    private int extraDamageForEachTick;

    #region RuneObject Interface
    public override void Init(SpellObject targetSpell, int combinationAmount)
    {
        this.targetSpell = targetSpell;
        targetSpell.EnemyHit += EnemyHit;
        this.combinationAmount = combinationAmount;
        // Every bonus grows linearly with the stack count. With the defaults, two stacks give 6
        // extra ticks, 0.2 extra chance and 4 extra damage per tick.
        this.extraTicks = combinationAmount * extraTicksForeachStackInCombination;
        this.extraChance = combinationAmount * extraChanceForeachStackInCombination;
        this.extraDamageForEachTick = combinationAmount * extraDamageForEachTickForeachStackInCombination;
    } 
    #endregion

    private void EnemyHit(object sender, EnemyHitArgs args)
    {
        // Unity names an instantiated prefab with (Clone) appended, and that is the name the
        // search looks for. An enemy that already has this effect anywhere below it does not get a
        // second one.
        if (FindChildFromParent(args.Enemy.transform, statusEffectPrefab.name) == null)
        {
            // Three stacks also add this rune's special delegate.
            if (combinationAmount == 3)
            {
                args.Enemy.GiveStatusEffect(targetSpell, statusEffectPrefab,
                    extraTicks, extraChance, extraDamageForEachTick, UnitySingleton<SpecialFourStackRune>.Instance.StatusDelegateToInvoke(rune));
            }
            else
            {
                args.Enemy.GiveStatusEffect(targetSpell, statusEffectPrefab,
                        extraTicks, extraChance, extraDamageForEachTick);
            }
        }
    }

    #region Functions
    /// <summary>
    /// Depth-first search of the whole hierarchy below parent. Returns the first child named
    /// childName plus (Clone), or null when none matches.
    /// </summary>
    GameObject FindChildFromParent(Transform parent, string childName)
    {
        GameObject child = null;
        foreach (Transform o in parent)
        {
            if (o.name == childName + "(Clone)")
            {
                return o.gameObject;
            }
            child = FindChildFromParent(o, childName);
            if (child != null)
            {
                return child;
            }
        }
        return child;
    } 
    #endregion
}
