/*
 * Makes a target take extra damage from any hit whose elements include no fire while this effect
 * exists, and shows a rune above it plus a short-lived visual on it. Start places the effect at
 * its parent's origin and records it as the target's CurrentEffect. It then subscribes ExtraDamage
 * to BeforeTakeDamage, mirrors both transforms to the target's facing, positions them per machine
 * type and schedules the visual's destruction. Update keeps the mirroring in step, and OnDestroy
 * removes the damage handler.
 */
using System.Linq;
using UnityEngine;

public class IntensifyStatusEffect : StatusEffect
{
    [SerializeField]
    private Transform runeOverHeadTransform;
    [SerializeField]
    private Transform visualTransform;

    /// <summary>
    /// Flat bonus per qualifying hit, added together with extraDamageForEachTick.
    /// </summary>
    [SerializeField]
    private int damage = 2;

    private int startFlip;

    private void Start()
    {
        if (Target)
        {
            // A zero local position puts the effect on its parent's origin, or at the world origin
            // if it has no parent.
            transform.localPosition = Vector2.zero;
            // Registers this in the target's CurrentEffect slot, the slot the fear effect checks
            // and destroys when it takes over.
            Target.CurrentEffect = this;
            Target.BeforeTakeDamage += ExtraDamage;
            if(Target.transform.localScale.x > 0)
            {
                startFlip = 1;
            }
            else if(Target.transform.localScale.x < 0)
            {
                startFlip = -1;
            }
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * startFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
            // The visual is mirrored with the same sign as the rune, so both start facing the
            // target's way.
            visualTransform.localScale = new Vector3(visualTransform.localScale.x * startFlip, visualTransform.localScale.y, visualTransform.localScale.z);
            // Both child transforms get per-machine local offsets: the rune above the target and
            // the visual mostly below the effect's origin. Unlisted machines keep their prefab
            // positions.
            switch (Target.TargetMachine)
            {
                case MachineMarker.EarthGolem:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.2f);
                    visualTransform.localPosition = new Vector2(0, -0.78f);
                    break;
                case MachineMarker.EarthSlime:
                    runeOverHeadTransform.localPosition = new Vector2(0, 0.7f);
                    visualTransform.localPosition = new Vector2(0, 0.15f);
                    break;
                case MachineMarker.EarthImp:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.8f);
                    visualTransform.localPosition = new Vector2(0, -0.75f);
                    break;
                case MachineMarker.Venus:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.6f);
                    visualTransform.localPosition = new Vector2(0, -0.13f);
                    break;
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2f);
                    visualTransform.localPosition = new Vector2(-0.5f, -0.64f);
                    break;
                case MachineMarker.FlameServant2:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.7f);
                    visualTransform.localPosition = new Vector2(0, 0f);
                    break;
                case MachineMarker.Gullinbursti:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.7f);
                    visualTransform.localPosition = new Vector2(0, -0.2f);
                    break;
                case MachineMarker.Surtr:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.45f);
                    visualTransform.localPosition = new Vector2(0, -0.83f);
                    break;
                case MachineMarker.CoilEel:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2f);
                    visualTransform.localPosition = new Vector2(0, 1.42f);
                    break;
                case MachineMarker.CoralTrickster:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.4f);
                    visualTransform.localPosition = new Vector2(0, -0.75f);
                    break;
                case MachineMarker.Medusozoa:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.3f);
                    visualTransform.localPosition = new Vector2(0, 0.7f);
                    break;
                case MachineMarker.YoungHafgufa:
                    runeOverHeadTransform.localPosition = new Vector2(0, 3.7f);
                    visualTransform.localPosition = new Vector2(0, -1.45f);
                    break;
                case MachineMarker.Bluecap:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.12f);
                    visualTransform.localPosition = new Vector2(0.3f, -0.6f);
                    break;
                case MachineMarker.Catoblepas:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.4f);
                    visualTransform.localPosition = new Vector2(0, -0.72f);
                    break;
                case MachineMarker.Jotunn:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.76f);
                    visualTransform.localPosition = new Vector2(0, -1.15f);
                    break;
                case MachineMarker.PolarChameleon:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.77f);
                    visualTransform.localPosition = new Vector2(0, -0.71f);
                    break;
                case MachineMarker.GhoulTree:
                    runeOverHeadTransform.localPosition = new Vector2(0, 4f);
                    visualTransform.localPosition = new Vector2(0, -2.14f);
                    break;
                case MachineMarker.Graven:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.7f);
                    visualTransform.localPosition = new Vector2(0, -1.05f);
                    break;
                case MachineMarker.RedMistRaven:
                    runeOverHeadTransform.localPosition = new Vector2(0, 3.36f);
                    visualTransform.localPosition = new Vector2(0, -1.79f);
                    break;
                case MachineMarker.WildHunt:
                    runeOverHeadTransform.localPosition = new Vector2(0.6f, 1.3f);
                    visualTransform.localPosition = new Vector2(0.21f, -0.6f);
                    break;
                default:
                    break;
            }
            // The visual object is removed 0.85 seconds after Start; the rune and the damage bonus
            // stay until the effect itself is destroyed.
            Destroy(visualTransform.gameObject, 0.85f);
        }
    }

    protected override void Update()
    {
        base.Update();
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
            // On a facing change, both transforms are negated once and the new sign is stored.
            if(flip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                // After the timed destroy, the visual compares equal to null in Unity, so only the
                // rune is flipped from then on.
                if (visualTransform != null)
                {
                    visualTransform.localScale = new Vector3(visualTransform.localScale.x * -1, visualTransform.localScale.y, visualTransform.localScale.z);
                }
                startFlip = flip;
            }
            
        }
    }
    /// <summary>
    /// Adds damage plus extraDamageForEachTick when no element is Fire and the first element is not
    /// None. With damage 2 and an extra of 1, a Frost hit deals 3 more, while Fire with Frost, or
    /// None, adds nothing. The array must hold at least one element, since index 0 is read once no
    /// Fire is found.
    /// </summary>
    void ExtraDamage(object elementsArray, CustomEventArgs args)
    {
        var elements = (SpellElement[])elementsArray;
        if (!elements.Any(e => e == SpellElement.Fire) && elements[0] != SpellElement.None)
        {
            args.UpdatedValue += damage + extraDamageForEachTick;
        }
    }
    /// <summary>
    /// No periodic work; the bonus comes only through hits.
    /// </summary>
    protected override void Tick()
    {

    }

    protected override void OnDestroy()
    {
        if (Target)
        {
            // Unsubscribing stops the target's later hits from passing through this destroyed
            // effect.
            Target.BeforeTakeDamage -= ExtraDamage;
        }
        base.OnDestroy();
    }
}
