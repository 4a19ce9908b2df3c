/*
 * Rune that attaches a SpellEffect to a spell and scales the effect's extra chance with the number
 * of stacked runes.
 */
using UnityEngine;

public class SpellEffectRune : RuneObject
{
    /// <summary>
    /// Value between 0 and 1. so 0.5 will be 50% chance to come on
    /// </summary>
    [SerializeField]
    [Tooltip("Value between 0 and 1. so 0.5 will be 50% chance to come on")]
    private float extraChanceForeachStackInCombination = 0.1f;
    public float ExtraChance { get; private set; }
    [SerializeField]
    private SpellRuneEffectsEnum rune;
    [SerializeField]
    private SpellEffect spellEffectRune;
    public override void Init(SpellObject targetSpell, int combinationAmount)
    {
        var runeObject = Instantiate(spellEffectRune);
        runeObject.transform.SetParent(transform);
        // Example: the default 0.1 per stack with three stacks gives an ExtraChance of 0.3.
        ExtraChance = extraChanceForeachStackInCombination * combinationAmount;

        // Exactly three stacks also pass this rune's special delegate from SpecialFourStackRune;
        // any other count passes null.
        if (combinationAmount == 3)
        {
            runeObject.Init(targetSpell, this, UnitySingleton<SpecialFourStackRune>.Instance.SpellDelegateToInvoke(rune), combinationAmount);
        }
        else
        {
            runeObject.Init(targetSpell, this, null, combinationAmount);
        }
        
    }
}
