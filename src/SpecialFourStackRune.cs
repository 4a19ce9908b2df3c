/*
 * Builds two lookup tables that map rune enum values to delegates bound to this instance's methods
 * tagged with RuneSpecialMethodAttribute, then hands those delegates out by value. Start reflects
 * over the class once, walks every non-None status value and then every non-None spell value, and
 * binds the first tagged method whose attribute names that value. The two getters at the end read
 * those tables directly, so they only work after Start has run and only for values that found a
 * tagged method. Which method serves which value comes solely from its attribute, not from its
 * name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Start is a Unity message, so the tables are built when this component starts rather than at
/// construction; callers that reach it earlier find both tables empty.
/// </summary>
public class SpecialFourStackRune : UnitySingleton<SpecialFourStackRune>
{
    /// <summary>
    /// Both passes share one candidate list. Spell-only methods carry StatusRune None, which the
    /// status loop never asks for, so they survive into the second loop. A method tagged with both
    /// kinds is bound for its status value and removed, so it never reaches the spell table.
    /// </summary>
    private void Start()
    {

        // get all methods defined in this class that has the RuneSpecialMethodAttribute attached to it
        List<MethodInfo> SpecialStatusDelegatesAtttributes = this.GetType()
            .GetMethods(BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.Public)
            .Where(f => f.IsDefined(typeof(RuneSpecialMethodAttribute), false)).ToList();

        // We get all the enum values of the status effects enum
        foreach (SatusEffectRunesEnum item in Enum.GetValues(typeof(SatusEffectRunesEnum)))
        {
            // we skip non status effects
            if (item == SatusEffectRunesEnum.None)
                continue;

            // Find the method with the attribute that we need to add no the dictionary.
            var method = SpecialStatusDelegatesAtttributes.Find(f => (f.GetCustomAttributes(false)[0] as RuneSpecialMethodAttribute).StatusRune == item);

            // Find reads only the first attribute returned for each candidate, so a tagged method
            // whose first attribute is another type makes the cast yield null and the lookup throw
            // NullReferenceException. With no match the value is skipped; with two methods naming
            // the same value, whichever Find reaches first wins and the other stays unbound.
            // CreateDelegate throws ArgumentException if the matched method's parameters are not
            // (Enemy, RuneFourPackage).
            if (method != null)
            {
                // we need to cast it back to the class we used in order to invoke it somewhere else
                statusEffectSpecials.Add(item, (Action<Enemy, RuneFourPackage>)Delegate.CreateDelegate(typeof(Action<Enemy, RuneFourPackage>), this, method));
                // Removing the bound method shrinks the list that later searches scan, so each
                // method is bound to at most one key.
                SpecialStatusDelegatesAtttributes.Remove(method);

            }
        }

        // Same matching as above, keyed on the attribute's SpellRune; only methods left unbound by
        // the status pass are candidates, and they must take (SpellObject, RuneFourPackage).
        foreach (SpellRuneEffectsEnum item in Enum.GetValues(typeof(SpellRuneEffectsEnum)))
        {
            // we skip non spell effects
            if (item == SpellRuneEffectsEnum.None)
                continue;

            // Find the method with the attribute that we need to add no the dictionary.
            var method = SpecialStatusDelegatesAtttributes.Find(f => (f.GetCustomAttributes(false)[0] as RuneSpecialMethodAttribute).SpellRune == item);

            // Example: for Homing the search finds HoningSpecial, whose attribute names
            // SpellRuneEffectsEnum.Homing, and the table maps Homing to a delegate of that method
            // on this instance.
            if (method != null)
            {
                // we need to cast it back to the class we used in order to invoke it somewhere else
                spellEffectSpecials.Add(item, (Action<SpellObject, RuneFourPackage>)Delegate.CreateDelegate(typeof(Action<SpellObject, RuneFourPackage>), this, method));
                SpecialStatusDelegatesAtttributes.Remove(method);

            }
        }

    }

    /// <summary>
    /// Filled only by Start, with one entry per status value that found a method; None is never a
    /// key.
    /// </summary>
    Dictionary<SatusEffectRunesEnum, Action<Enemy, RuneFourPackage>> statusEffectSpecials = new Dictionary<SatusEffectRunesEnum, Action<Enemy, RuneFourPackage>>();
    /// <summary>
    /// Same for spell values; entries are bound to this instance, so invoking them runs these
    /// methods on it.
    /// </summary>
    Dictionary<SpellRuneEffectsEnum, Action<SpellObject, RuneFourPackage>> spellEffectSpecials = new Dictionary<SpellRuneEffectsEnum, Action<SpellObject, RuneFourPackage>>();

    #region Effect Status
    #region Poison
    /// <summary>
    /// Example of the status pass: when item is Poison, this is the method whose StatusRune
    /// matches, so statusEffectSpecials[Poison] runs it.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.Poison, SpellRuneEffectsEnum.None)]
    void PoisonSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Poison 4");
    }
    #endregion

    #region Burn
    [RuneSpecialMethod(SatusEffectRunesEnum.Burn, SpellRuneEffectsEnum.None)]
    void BurnSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Burn 4");
    }
    #endregion

    #region Contagious
    [RuneSpecialMethod(SatusEffectRunesEnum.Contagious, SpellRuneEffectsEnum.None)]
    void ContagiousSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Contagious 4");
    }
    #endregion

    #region Stun
    [RuneSpecialMethod(SatusEffectRunesEnum.Stun, SpellRuneEffectsEnum.None)]
    void StunSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Stun 4");
    }
    #endregion

    #region Entangle
    /// <summary>
    /// The key here is Snare; the enclosing region label plays no part in the binding.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.Snare, SpellRuneEffectsEnum.None)]
    void SnareSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Snare 4");

    }
    #endregion

    #region Freeze
    [RuneSpecialMethod(SatusEffectRunesEnum.Freeze, SpellRuneEffectsEnum.None)]
    void FreezeSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Freeze 4");
    }
    #endregion

    #region Frostbite
    [RuneSpecialMethod(SatusEffectRunesEnum.Frostbite, SpellRuneEffectsEnum.None)]
    void FrostbiteSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Frosbite 4");
    }
    #endregion

    #region Snowflake
    [RuneSpecialMethod(SatusEffectRunesEnum.Snowflake, SpellRuneEffectsEnum.None)]
    void SnowflakeSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Snowflake 4");
    }
    #endregion

    #region Burden
    #region SpiritualBurden
    /// <summary>
    /// SpiritualBurden is registered like the others; the nested Burden region only groups it in
    /// the editor.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.SpiritualBurden, SpellRuneEffectsEnum.None)]
    void SpiritualBurdenSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Spiritual burden 4");
    }
    #endregion
    #endregion

    #region Vampiric
    [RuneSpecialMethod(SatusEffectRunesEnum.Vampiric, SpellRuneEffectsEnum.None)]
    void VampiricSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Vampiric 4");
    }
    #endregion

    #region Blood Deprived
    [RuneSpecialMethod(SatusEffectRunesEnum.BloodDeprived, SpellRuneEffectsEnum.None)]
    void BloodDeprivedSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Blood deprived 4");
    }
    #endregion
    #region Fear
    [RuneSpecialMethod(SatusEffectRunesEnum.Fear, SpellRuneEffectsEnum.None)]
    void FearSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Fear 4");
    }
    #endregion

    #region Blind
    [RuneSpecialMethod(SatusEffectRunesEnum.Blind, SpellRuneEffectsEnum.None)]
    void BlindSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Blind 4");
    }
    #endregion
    #region Polymorph
    [RuneSpecialMethod(SatusEffectRunesEnum.Polymorph, SpellRuneEffectsEnum.None)]
    void PolymorphSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Polymorhp 4");
    }
    #endregion
    #region Intensify
    [RuneSpecialMethod(SatusEffectRunesEnum.Intensify, SpellRuneEffectsEnum.None)]
    void IntensifySpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Intensify 4");
    }
    #endregion

    #region BloodVessel
    [RuneSpecialMethod(SatusEffectRunesEnum.BloodVessel, SpellRuneEffectsEnum.None)]
    void BloodVesselSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("Blood vessel 4");
    }
    #endregion
    #region BloodTransfusion
    [RuneSpecialMethod(SatusEffectRunesEnum.BloodTransfusion, SpellRuneEffectsEnum.None)]
    void BloodTransfusionSpecial(Enemy target, RuneFourPackage args)
    {
        Debug.Log("BloodTransfusion 4");
    }
    #endregion
    #endregion

    #region Effect Spells

    #region Vamparic
    /// <summary>
    /// First method of the spell pass; its StatusRune is None, so the status loop never binds it,
    /// and Vamparic maps here.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Vamparic)]
    void VamparicSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Vamparic 4");
    }
    #endregion

    #region Suction
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Suction)]
    void SuctionSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Suction 4");

    }
    #endregion

    #region Protector
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Protector)]
    void ProtectorSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Protector 4");
    }
    #endregion

    #region Honing
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Homing)]
    void HoningSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Honing 4");

    }
    #endregion

    #region Blessing
    /// <summary>
    /// This overloads the status method of the same name; the two never collide because each is
    /// found by its attribute and bound with its own parameter types, so Blessing maps to this one.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Blessing)]
    void BloodTransfusionSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("BloodTransfusion 4");
    }
    #endregion

    #region FastTravel
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.FastTravel)]
    void FastTravelSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("FastTravel 4");

    }
    #endregion
    #region Explosion
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Explosion)]
    void ExplosionSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Explosion 4");

    }
    #endregion

    #region Spiritual Ally
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.SpiritualAlly)]
    void SpiritualAllySpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Spiritual ally 4");

    }
    #endregion

    #region PiercingProjectile
    /// <summary>
    /// The empty body is still registered, so invoking the PiercingProjectile delegate does
    /// nothing.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.PiercingProjectile)]
    void PiercingProjectileSpecial(SpellObject spell, RuneFourPackage args)
    {
    }
    #endregion

    #region PostImpact
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.PostImpact)]
    void PostImpactSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Post impact 4");

    }
    #endregion

    #region DoubleStrike
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.DoubleStrike)]
    void DoubleStrikeSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Double strike 4");
    }
    #endregion

    #region Longelivity
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Longelivity)]
    void LongelivitySpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Longlivity 4");
    }
    #endregion

    #region Rage
    /// <summary>
    /// Rage is bound to this method by its attribute, whatever its name or log text says.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Rage)]
    void AcceleratedMindSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("AcceleratedMind 4");

    }
    #endregion

    #region Death Explosion
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.DeathExplosion)]
    void DeathExplosionSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Death explosion 4");
    }
    #endregion

    #region Vivus
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Vivus)]
    void VivusSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Vivus 4");
    }
    #endregion

    #region Double Down
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.DoubleDown)]
    void DoubleDownSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Double down 4");
    }
    #endregion

    #region Sizeable
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Sizeable)]
    void SizeableSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Sizeable 4");

    }
    #endregion

    #region Shield Duration
    /// <summary>
    /// Likewise ShieldDuration maps to this method.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.ShieldDuration)]
    void OrbitSpeedSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Orbit speed 4");
    }
    #endregion

    #region Double Shield
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.DoubleShield)]
    void DoubleShieldSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Double shield 4");
    }
    #endregion

    #region Swift Attack
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.SwiftAttack)]
    void SwiftAttackSpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Swift attack 4");

    }
    #endregion

    #region Increase Mind Cap
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.IncreasedMindCapacity)]
    void IncreasedMindCapacitySpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("IncreasedMindCapacity 4");

    }
    #endregion

    #region Volley
    /// <summary>
    /// Last entry of the spell table; adding a new effect needs only another method with this
    /// signature and attribute, with no change to Start.
    /// </summary>
    [RuneSpecialMethod(SatusEffectRunesEnum.None, SpellRuneEffectsEnum.Volley)]
    void VolleySpecial(SpellObject spell, RuneFourPackage args)
    {
        Debug.Log("Volley 4");
    }
    #endregion
    #endregion

    /// <summary>
    /// Returns the bound delegate for rune without invoking it; the indexer throws
    /// KeyNotFoundException for None, for a value with no tagged method, or if called before Start
    /// has filled the table.
    /// </summary>
    public Action<Enemy, RuneFourPackage> StatusDelegateToInvoke(SatusEffectRunesEnum rune)
    {
        return statusEffectSpecials[rune];
    }

    /// <summary>
    /// Spell-side counterpart of StatusDelegateToInvoke, with the same KeyNotFoundException cases.
    /// </summary>
    public Action<SpellObject, RuneFourPackage> SpellDelegateToInvoke(SpellRuneEffectsEnum rune)
    {
        return spellEffectSpecials[rune];
    }
}
