/*
 * Deals fire damage to its target on every Tick and shows a rune above the target that follows the
 * target's facing. Start moves the effect to the target's world position, mirrors the rune to the
 * target's current facing and sets its height by enemy type. Update mirrors the rune again
 * whenever the target's x scale changes sign. When destroyed, it stops the burn rune's looping
 * sound.
 */
using UnityEngine;

public class BurnStatusEffect : StatusEffect
{
    /// <summary>
    /// Constant fire damage
    /// </summary>
    [SerializeField]
    private float damagePerTick;
    /// <summary>
    /// The local position and x scale of this transform are changed here, so it has to be assigned
    /// or Start and Update throw.
    /// </summary>
    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Sign of the target's x scale at the last check: 1, -1, or 0 when the scale was exactly zero
    /// at Start.
    /// </summary>
    int startFlip = 0;

    /// <summary>
    /// Methods used in status effects should find the target and sets the position of the casted effect gameovject
    /// </summary>
    void Start()
    {
        if (Target)
        {
            if (Target.transform.localScale.x > 0)
            {
                startFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                startFlip = -1;
            }

            // Only the position is copied; the effect is not parented here.
            // ContagiousFireStatusEffect parents the burns it spawns to their host right after
            // Instantiate, which is before this Start runs.
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);
            // With a target x scale of exactly 0, startFlip is 0 and this sets the rune's x scale
            // to 0.
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * startFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

            // Set rune offset based on individual configs
            switch (Target.TargetMachine)
            {
                // Empty cases and unlisted types leave the rune at its prefab position.
                case MachineMarker.ArcaneOrb:
                    break;
                case MachineMarker.BloodSlime:
                    break;
                case MachineMarker.Dummy:
                    break;
                case MachineMarker.Chicken:
                    break;
                case MachineMarker.FireImp:
                    break;
                case MachineMarker.Skeleton:
                    break;
                case MachineMarker.BloodHound:
                    break;
                case MachineMarker.Terrarian:
                    break;
                case MachineMarker.Hrimthur:
                    break;
                case MachineMarker.Grootslang:
                    break;
                case MachineMarker.Cherufe:
                    break;
                case MachineMarker.Lampetia:
                    break;
                case MachineMarker.Charybdis:
                    break;
                case MachineMarker.Reaper:
                    break;
                case MachineMarker.EarthGolem:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.2f);
                    break;
                case MachineMarker.EarthSlime:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1f);
                    break;
                case MachineMarker.EarthImp:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.Venus:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.6f);
                    break;
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.FlameServant1:
                    break;
                case MachineMarker.FlameServant2:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
                    break;
                case MachineMarker.FlameServant3:
                    break;
                case MachineMarker.Gullinbursti:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
                    break;
                case MachineMarker.Surtr:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.6f);
                    break;
                case MachineMarker.CoilEel:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.CoralTrickster:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.5f);
                    break;
                case MachineMarker.Medusozoa:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.4f);
                    break;
                case MachineMarker.YoungHafgufa:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 3.8f);
                    break;
                case MachineMarker.Bluecap:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.22f);
                    break;
                case MachineMarker.Catoblepas:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.5f);
                    break;
                case MachineMarker.Jotunn:
                    runeOverHeadTransform.localPosition = new Vector2(-0.5f, 2.9f);
                    break;
                case MachineMarker.PolarChameleon:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.77f);
                    break;
                case MachineMarker.GhoulTree:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 4.1f);
                    break;
                case MachineMarker.Graven:
                    runeOverHeadTransform.localPosition = new Vector2(-0.16f, 2.75f);
                    break;
                case MachineMarker.RedMistRaven:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 3.4f);
                    break;
                case MachineMarker.WildHunt:
                    runeOverHeadTransform.localPosition = new Vector2(0.4f, 1.44f);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Deals constant fire damage
    /// </summary>
    protected override void Tick()
    {
        // Example: damagePerTick 3 and extraDamageForEachTick 1 deal 4 Fire damage per Tick. A new
        // one-element array is built on each call.
        Target.TakeDamage(damagePerTick + extraDamageForEachTick, new SpellElement[] {SpellElement.Fire }, SpellType.None, false);
    }

    /// <summary>
    /// base.OnDestroy runs first, then the loop sound is stopped. The stop call passes only the
    /// sound name and nothing tied to this effect.
    /// </summary>
    protected override void OnDestroy()
    {
        base.OnDestroy();
        DarkTonic.MasterAudio.MasterAudio.StopAllOfSound("Burn_Rune_Loop");
    }

    protected override void Update()
    {
        base.Update();
        if (Target != null)
        {
            int newFlip = 1;
            if (Target.transform.localScale.x > 0)
            {
                newFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                newFlip = -1;
            }
            // Example: the target starts with scale x 1 (startFlip 1) and turns to -1. The rune's
            // x scale is negated once and startFlip becomes -1, so nothing more happens until the
            // target turns back.
            if(newFlip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1f, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                startFlip = newFlip;
            }
        }
    }
}
