/*
 * Tags a method with one status rune and one spell rune. The attribute is allowed once per method
 * and is not inherited by overrides.
 */
using System;

[AttributeUsage(AttributeTargets.Method, AllowMultiple = false, Inherited = false)]
public class RuneSpecialMethodAttribute : Attribute
{
    public SpellRuneEffectsEnum SpellRune { get; private set; }
    public SatusEffectRunesEnum StatusRune { get; private set; }


    /// <summary>
    /// Parameter order is status rune first and spell rune second, the reverse of the property
    /// order.
    /// </summary>
    public RuneSpecialMethodAttribute(SatusEffectRunesEnum statusRune, SpellRuneEffectsEnum spellRune)
    {
        StatusRune = statusRune;
        SpellRune = spellRune;
    }
}
