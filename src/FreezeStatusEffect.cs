/*
 * Slows a target for as long as this effect object exists and shows a rune above it. Start
 * multiplies the target's path and animation speed by slowing and divides its attack and
 * damage-delay timers by the same factor, then places the rune per machine type. OnDestroy applies
 * the exact inverse, so the two must stay in step. Update keeps the rune's horizontal mirroring in
 * line with the target's facing. Dummy targets are skipped in both Start and OnDestroy, so nothing
 * is undone that was never applied.
 */
using UnityEngine;

public class FreezeStatusEffect : StatusEffect
{
    /// <summary>
    /// Factor applied to the target's speeds and, inverted, to its timers; with 0.5, movement and
    /// animation run at half speed and the timers double.
    /// </summary>
    [SerializeField]
    private float slowing;
    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Sign of the target's x scale last seen: 1 or -1, left at 0 if the scale was exactly 0.
    /// </summary>
    private int startFlip;

    void Start()
    {
        if (Target != null && Target.TargetMachine != MachineMarker.Dummy)
        {
            if (Target.transform.localScale.x > 0)
            {
                startFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                startFlip = -1;
            }
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);
            Target.AIPath.speed *= slowing;
            Target.AnimationSpeed *= slowing;
            // Timers are divided rather than multiplied, so a smaller slowing stretches the waits:
            // an AttackTimer of 1 becomes 2 at a slowing of 0.5.
            Target.AttackTimer /= slowing;
            Target.SpecielAttackTimer /= slowing;
            Target.AttackDamageDelayTimer /= slowing;
            Target.SpecielAttackDamageDelayTimer /= slowing;
            // Multiplying the rune's x scale by startFlip matches its starting orientation to the
            // target's facing; Update then toggles it on each later change.
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * startFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
            // Listed machines with an empty case, and any unlisted one, keep the rune at its
            // prefab position; the others get a per-machine local x, y offset.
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

    protected override void OnDestroy()
    {

        if (Target != null && Target.TargetMachine != MachineMarker.Dummy)
        {
            // Inverse of Start: a speed of 2 at slowing 0.5 goes back to 4, and a timer that has
            // counted down to 1.2 becomes 0.6, so time already spent keeps its slowed scale.
            Target.AIPath.speed /= slowing;
            Target.AnimationSpeed /= slowing;
            Target.AttackTimer *= slowing;
            Target.SpecielAttackTimer *= slowing;
            Target.AttackDamageDelayTimer *= slowing;
            Target.SpecielAttackDamageDelayTimer *= slowing;
        }

        base.OnDestroy();
    }

    /// <summary>
    /// Freeze does nothing per tick; its whole effect is the scaling applied in Start and undone in
    /// OnDestroy.
    /// </summary>
    protected override void Tick()
    {

    }

    protected override void Update()
    {
        base.Update();
        if (Target != null)
        {
            // Facing is re-read each frame. When its sign differs from startFlip, the rune's x
            // scale is negated once and the new sign is stored, so later frames facing the same
            // way change nothing.
            var flip = 1;
            if (Target.transform.localScale.x > 0)
            {
                flip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                flip = -1;
            }
            if (flip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                startFlip = flip;
            }

        }
    }
}
