/// <summary>
/// Status-effect rune kinds numbered implicitly from None at 0 to BloodVessel at 17, so declaration
/// order fixes each value.
/// </summary>
public enum SatusEffectRunesEnum
{
    None,
    Burn,
    Intensify,
    Contagious,
    Stun,
    Poison,
    Freeze,
    Frostbite,
    Snowflake,
    Fear,
    Blind,
    Polymorph,
    BloodTransfusion,
    Snare,
    SpiritualBurden,
    Vampiric,
    BloodDeprived,
    BloodVessel
}
