/*
 * Places a poison rune over an enemy and hits it with Earth damage that grows geometrically each
 * tick. Start moves the effect onto the target, mirrors the rune to match the target's facing and
 * sets the rune's height from a table keyed by enemy type. Update keeps the rune mirrored as the
 * target turns, using oldFlip as the facing last applied. Tick multiplies poisonDamagePerTick by
 * multiplier before each hit, so the serialized field changes over the effect's life.
 */
using UnityEngine;

public class PoisonStatus : StatusEffect
{
    [SerializeField]
    float poisonDamagePerTick;

    [SerializeField]
    float multiplier;

    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Sign of the target's x scale that the rune was last mirrored for, either 1 or -1.
    /// </summary>
    private int oldFlip;

    private void Start()
    {
        if (Target != null)
        {
            // A zero x scale matches neither branch and leaves oldFlip unchanged.
            if (Target.transform.localScale.x > 0)
            {
                oldFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                oldFlip = -1;
            }

            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);

            // Mirrors the rune's x scale once so it faces the same way as the target. Update flips
            // it again later, relative to this state.
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * oldFlip,
                runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

            // Local offset of the rune for each enemy type. Types not listed keep the rune's
            // existing local position.
            switch (Target.TargetMachine)
            {
                case MachineMarker.EarthGolem:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2.2f);
                    break;
                case MachineMarker.EarthSlime:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1);
                    break;
                case MachineMarker.EarthImp:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2);
                    break;
                case MachineMarker.Venus:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2);
                    break;
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2);
                    break;
                case MachineMarker.FlameServant2:
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.9f);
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
            }
        }
    }

    protected override void Tick()
    {
        if (Target != null)
        {
            // The assignment inside the argument updates the field before the hit. The first hit
            // is therefore already poisonDamagePerTick times multiplier, not the inspector value.
            // The hit is tagged with the Earth element only.
            Target.TakeDamage((poisonDamagePerTick = poisonDamagePerTick * multiplier) + extraDamageForEachTick, new SpellElement[] { SpellElement.Earth }); ;
        }
    }

    protected override void Update()
    {
        base.Update();

        if (Target != null)
        {
            // Defaults to 1, so a zero x scale is treated as facing the positive direction.
            int newFlip = 1;

            if (Target.transform.localScale.x > 0)
            {
                newFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                newFlip = -1;
            }
            // Multiplying by -1, rather than setting the sign from newFlip, keeps the rune's size.
            // This depends on oldFlip matching the rune's current orientation.
            if (newFlip != oldFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1,
                    runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

                // Records the facing just applied, so the rune flips only once per turn.
                oldFlip = newFlip;
            }
        }
    }
}
