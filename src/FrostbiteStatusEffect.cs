/*
 * Makes a target take extra damage from frost spells while this effect exists and shows a rune
 * above it. Start subscribes ExtraDamage to the target's BeforeTakeDamage event, which passes the
 * incoming spell's elements and an argument object whose UpdatedValue the handler raises.
 * OnDestroy removes that handler. The rune is mirrored to the target's facing at start, kept in
 * step in Update, and given a height per machine type. Dummy targets are handled like any other.
 */
using System.Linq;
using UnityEngine;

public class FrostbiteStatusEffect : StatusEffect
{
    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Flat bonus added on each frost hit, on top of extraDamageForEachTick.
    /// </summary>
    [SerializeField]
    private int damage = 1;

    private int startFlip;
    private void Start()
    {
        // Unity's bool test on Target is false both for null and for a destroyed object.
        if (Target)
        {
            if(Target.transform.localScale.x > 0)
            {
                startFlip = 1;
            }
            else if(Target.transform.localScale.x < 0)
            {
                startFlip = -1;
            }
            // From here on, every hit on the target passes through ExtraDamage until OnDestroy
            // unsubscribes it.
            Target.BeforeTakeDamage += ExtraDamage;

            // Starts the rune mirrored to the target's current facing; with a negative target x
            // scale, the rune's x scale is negated.
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * startFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

            // Cases with no body, and unlisted machines, leave the rune where the prefab puts it.
            switch (Target.TargetMachine)
            {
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
                case MachineMarker.FlameServant1:
                    break;
                case MachineMarker.FlameServant3:
                    break;
                case MachineMarker.EarthGolem:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.2f);
                    break;
                case MachineMarker.EarthSlime:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1f);
                    break;
                case MachineMarker.EarthImp:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2f);
                    break;
                case MachineMarker.Venus:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.6f);
                    break;
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2f);
                    break;
                case MachineMarker.FlameServant2:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.8f);
                    break;
                case MachineMarker.Gullinbursti:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.8f);
                    break;
                case MachineMarker.Surtr:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.6f);
                    break;
                case MachineMarker.CoilEel:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2f);
                    break;
                case MachineMarker.CoralTrickster:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.5f);
                    break;
                case MachineMarker.Medusozoa:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.4f);
                    break;
                case MachineMarker.YoungHafgufa:
                    runeOverHeadTransform.localPosition = new Vector2(0, 3.8f);
                    break;
                case MachineMarker.Bluecap:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.22f);
                    break;
                case MachineMarker.Catoblepas:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.5f);
                    break;
                case MachineMarker.Jotunn:
                    runeOverHeadTransform.localPosition = new Vector2(-0.5f, 2.9f);
                    break;
                case MachineMarker.PolarChameleon:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.77f);
                    break;
                case MachineMarker.GhoulTree:
                    runeOverHeadTransform.localPosition = new Vector2(0, 4.1f);
                    break;
                case MachineMarker.Graven:
                    runeOverHeadTransform.localPosition = new Vector2(-0.16f, 2.75f);
                    break;
                case MachineMarker.RedMistRaven:
                    runeOverHeadTransform.localPosition = new Vector2(0, 3.4f);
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
    /// Called before the target takes damage, with the spell's elements passed as the sender; the
    /// cast assumes that sender is a SpellElement array. If any element is Frost, damage plus
    /// extraDamageForEachTick is added to the value being applied; with damage 1 and an extra of 2,
    /// a frost hit deals 3 more.
    /// </summary>
    void ExtraDamage(object elementsArray, CustomEventArgs args)
    {
        if (((SpellElement[])elementsArray).Any(e => e == SpellElement.Frost))
        {
            args.UpdatedValue += damage + extraDamageForEachTick;
        }
    }
    protected override void Update()
    {
        base.Update();
        // Each frame the target's facing sign is compared with the stored one, and only a change
        // flips the rune and records the new sign.
        if(Target != null)
        {
            var flip = 1;
            if (Target.transform.localScale.x > 0)
            {
                flip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                flip = -1;
            }
            if(flip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                startFlip = flip;
            }
            
        }
    }
    /// <summary>
    /// No periodic damage; the bonus comes only through ExtraDamage on hits.
    /// </summary>
    protected override void Tick()
    {

    }

    protected override void OnDestroy()
    {
        if (Target)
        {
            // Removing the handler stops a destroyed effect from still adding damage to the
            // target's later hits.
            Target.BeforeTakeDamage -= ExtraDamage;
        }
        base.OnDestroy();
    }
}
