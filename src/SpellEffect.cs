/*
 * Base for rune-driven spell effects. Init gives each effect its spell, the rune's bonus chance, a
 * callback for four runes and the stack count, which subclasses read in Start or OnEnable.
 */
using System;
using UnityEngine;


public abstract class SpellEffect : MonoBehaviour
{
    #region Variables

    protected SpellObject spell;
    [SerializeField, Tooltip("Value between 0 and 1. so 0.5 will be 50% chance to come on")] protected float chance = 0.1f;
    protected int combinationAmount;
    protected Action<SpellObject, RuneFourPackage> delegateToInvokeIf4;
    #endregion
    public void Init(SpellObject spell, SpellEffectRune rune, Action<SpellObject, RuneFourPackage> delegateToInvokeIf4, int combinationAmount)
    {
        this.delegateToInvokeIf4 = delegateToInvokeIf4;
        this.spell = spell;
        // The rune's bonus adds to the current value, so the default 0.1 plus an ExtraChance of
        // 0.2 gives 0.3.
        chance += rune.ExtraChance;
        this.combinationAmount = combinationAmount;
    }
}
