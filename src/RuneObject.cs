using UnityEngine;

/// <summary>
/// Base class for rune GameObjects
/// </summary>
public abstract class RuneObject : MonoBehaviour
{
    /// <summary>
    /// combinationAmount is the number of stacked copies of this rune on the spell.
    /// </summary>
    public abstract void Init(SpellObject targetSpell, int combinationAmount);
}
