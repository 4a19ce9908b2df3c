/// <summary>
/// Spell identifiers with explicit values 0 to 22, followed by five implicitly numbered members.
/// </summary>
public enum SpellEnum
{
    Fireball = 0,
    Flamethrower = 1,
    Meteor = 2,
    MagmaShot = 3,
    EarthSpikes = 4,
    Lightningstrike = 5,
    BloodDart = 6,
    FrostShield = 7,
    IceShards = 8,
    FlameDash = 9,
    StoneBarrage = 10,
    BloodBoil = 11,
    WinterFlame = 12,
    StaticCharge = 13,
    HailStorm = 14,

    grootslang = 15,

    FireSalamander = 16,
    Frostweaver = 17,

    Arch = 18,

    Firenova = 19,
    EyeForAnEye = 20,
    PillarOFLight = 21,
    LightPrison = 22,

    /// <summary>
    /// Cherufe continues from 22, so it is 23 and Reaper is 27; inserting a member above them
    /// shifts their values.
    /// </summary>
    Cherufe,
    Hrimthur,
    Lampetia,
    Charybdis,
    Reaper

}
