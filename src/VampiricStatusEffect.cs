/*
 * A status effect that heals the player each tick by a percentage of the spell's damage and keeps
 * a rune marker over the afflicted enemy. Start looks up the damage once and places the effect on
 * the target. It also mirrors the rune to the target's facing and lifts it to a height chosen per
 * enemy type. Each Update runs the base tick countdown, then flips the rune whenever the target
 * turns around.
 */
using System;
using UnityEngine;

public class VampiricStatusEffect : StatusEffect
{
    /// <summary>
    /// Rune marker whose local position and x scale follow the target.
    /// </summary>
    [SerializeField]
    private Transform runeOverHeadTransform = null;

    /// <summary>
    /// Percentage of the looked-up damage returned to the player as healing each tick.
    /// </summary>
    [SerializeField]
    [Range(0, 101)]
    private int lifeLeechPercent = 40;

    /// <summary>
    /// Last facing seen on the target: 1 for a positive x scale and -1 for a negative one. It is
    /// left at 0 if the scale is exactly zero at Start.
    /// </summary>
    private int startFlip;

    /// <summary>
    /// Damage of one cast, computed once in Start and reused by every tick.
    /// </summary>
    private int damage;

    private void Start()
    {
        bool critical = false;
        // Finds the entry in the manager's list whose spell matches this effect's spell and takes
        // its player damage; the critical flag is discarded. spellObject must already be set by
        // Init when this runs.
        this.damage = (int)SpellInfoManager.Instance.AllSpellObjects.Find(s => s.Spell == this.spellObject.Spell).PlayerDamage(ref critical);

        // Target is set only when Init applied the effect, so an effect that was not applied skips
        // the placement.
        if (this.Target)
        {
            if (this.Target.transform.localScale.x > 0f)
            {
                this.startFlip = 1;
            }
            else if (this.Target.transform.localScale.x < 0f)
            {
                this.startFlip = -1;
            }

            // The effect moves to the target's position once here; nothing in this class moves it
            // again.
            transform.position = new Vector3(this.Target.transform.position.x, this.Target.transform.position.y, this.Target.transform.position.z);
            // Multiplying by startFlip mirrors the rune to match a target with a negative x scale.
            this.runeOverHeadTransform.localScale = new Vector3(this.runeOverHeadTransform.localScale.x * this.startFlip, this.runeOverHeadTransform.localScale.y, this.runeOverHeadTransform.localScale.z);
            // Enemy types grouped with default keep the rune's prefab position. Each other type
            // gets its own local offset, and a few are also shifted sideways.
            switch (this.Target.TargetMachine)
            {
                case MachineMarker.ArcaneOrb:
                case MachineMarker.BloodSlime:
                case MachineMarker.Dummy:
                case MachineMarker.Chicken:
                case MachineMarker.FireImp:
                case MachineMarker.Skeleton:
                case MachineMarker.BloodHound:
                case MachineMarker.Terrarian:
                case MachineMarker.Hrimthur:
                case MachineMarker.Grootslang:
                case MachineMarker.Cherufe:
                case MachineMarker.Lampetia:
                case MachineMarker.Charybdis:
                case MachineMarker.Reaper:
                case MachineMarker.FlameServant1:
                case MachineMarker.FlameServant3:
                default:
                    break;
                case MachineMarker.EarthGolem:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2.2f);
                    break;
                case MachineMarker.EarthSlime:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 1f);
                    break;
                case MachineMarker.EarthImp:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.Venus:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 1.6f);
                    break;
                case MachineMarker.FafnirianDragon:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.FlameServant2:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
                    break;
                case MachineMarker.Gullinbursti:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
                    break;
                case MachineMarker.Surtr:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2.6f);
                    break;
                case MachineMarker.CoilEel:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.CoralTrickster:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2.5f);
                    break;
                case MachineMarker.Medusozoa:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2.4f);
                    break;
                case MachineMarker.YoungHafgufa:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 3.8f);
                    break;
                case MachineMarker.Bluecap:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2.22f);
                    break;
                case MachineMarker.Catoblepas:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 2.5f);
                    break;
                case MachineMarker.Jotunn:
                    this.runeOverHeadTransform.localPosition = new Vector2(-0.5f, 2.9f);
                    break;
                case MachineMarker.PolarChameleon:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 1.77f);
                    break;
                case MachineMarker.GhoulTree:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 4.1f);
                    break;
                case MachineMarker.Graven:
                    this.runeOverHeadTransform.localPosition = new Vector2(-0.16f, 2.75f);
                    break;
                case MachineMarker.RedMistRaven:
                    this.runeOverHeadTransform.localPosition = new Vector2(0f, 3.4f);
                    break;
                case MachineMarker.WildHunt:
                    this.runeOverHeadTransform.localPosition = new Vector2(0.4f, 1.44f);
                    break;
            }
        }
    }

    protected override void Tick()
    {
        // The arithmetic is integer, so lifeLeechPercent times damage is divided by 100 before
        // rounding and the result is truncated. Example: 40 percent of 27 gives 1080 / 100, which
        // is 10 healing.
        int healAmount = (int)Math.Round((double)(this.lifeLeechPercent * this.damage / 100));
        GameManager.Player.Heal(healAmount);
    }

    protected override void Update()
    {
        // Runs the tick countdown first. That countdown may destroy the object, but Unity applies
        // the destroy after the frame, so the code below still runs this frame.
        base.Update();

        if (this.Target != null)
        {
            // Defaults to 1, so a zero x scale counts as a positive facing.
            int dirMultiplyer = 1;
            if (this.Target.transform.localScale.x > 0f)
            {
                dirMultiplyer = 1;
            }
            else if (this.Target.transform.localScale.x < 0f)
            {
                dirMultiplyer = -1;
            }

            // Flipping only on a change keeps the rune's x scale from being negated every frame.
            // Example: the target's scale x goes from 1 to -1. dirMultiplyer -1 differs from
            // startFlip 1, so the rune's x scale is negated and startFlip becomes -1.
            if (dirMultiplyer != this.startFlip)
            {
                this.runeOverHeadTransform.localScale = new Vector3(this.runeOverHeadTransform.localScale.x * -1f, this.runeOverHeadTransform.localScale.y, this.runeOverHeadTransform.localScale.z);
                this.startFlip = dirMultiplyer;
            }
        }
    }
}
