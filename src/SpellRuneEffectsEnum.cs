/// <summary>
/// Spell rune effect codes: None at 0, then explicit values from 13 to 35.
/// </summary>
public enum SpellRuneEffectsEnum
{
    None,

    Suction = 13,
    FastTravel = 14,
    Explosion = 15,
    PiercingProjectile = 16,

    PostImpact = 17,
    DoubleStrike = 18,
    Longelivity = 19,
    Rage = 20,
    DeathExplosion = 21,
    Vivus = 22,
    DoubleDown = 23,
    Sizeable = 24,
    ShieldDuration = 25,
    DoubleShield = 26,
    SwiftAttack = 27,
    IncreasedMindCapacity = 28,
    Vamparic = 29,
    /// <summary>
    /// No member has 30: Vamparic is 29 and Volley 31.
    /// </summary>
    Volley = 31,
    Protector = 32,
    Blessing = 33,
    Homing = 34,
    SpiritualAlly = 35
}
