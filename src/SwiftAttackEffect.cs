/*
 * Per-stack tuning values, exposed as public constants; the class adds no behaviour beyond
 * SpellEffect.
 */
using UnityEngine;


public class SwiftAttackEffect : SpellEffect
{
    #region Variables

    public const int EXTRA_COST_FOR_EACH_STACK = 2;
    public const float FASTER_CAST_FOR_EACH_STACK = 0.15f;
    public const float LESS_COOLDOWN_FOR_EACH_STACK = 0.5f;

    #endregion


    #region KeyFunctions


    #endregion

}
