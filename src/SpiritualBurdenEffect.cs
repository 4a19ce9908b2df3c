/*
 * Weakens an enemy while it lasts. It scales movement and animation speed by movementReduction and
 * divides the attack and damage-delay timers by the same factor. It also adds appliedDamage to
 * each incoming hit through BeforeTakeDamage and raises LessDamageDealt. OnDestroy undoes every
 * change with the inverse operation, so the two methods must change the same fields. A rune over
 * the enemy is placed by enemy type and kept mirrored to the target's facing in Update.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class SpiritualBurdenEffect : StatusEffect
{

    [SerializeField]
    float movementReduction = 0;

    [SerializeField]
    int appliedDamage;

    [SerializeField]
    [Range(1, 25)]
    int lessDamageDealt;

    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Facing sign last applied to the rune, either 1 or -1.
    /// </summary>
    private int startFlip;

    private void Start()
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

            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);
            // Multiplies the current values, so stacked effects compound: two effects at 0.5 leave
            // speed at a quarter.
            Target.AIPath.speed *= movementReduction;
            Target.AnimationSpeed *= movementReduction;
            // Dividing the timers by a factor below 1 makes them longer, slowing the enemy's
            // attacks in step with its movement.
            Target.AttackTimer /= movementReduction;
            Target.SpecielAttackTimer /= movementReduction;
            Target.AttackDamageDelayTimer /= movementReduction;
            Target.SpecielAttackDamageDelayTimer /= movementReduction;
            // Each applied effect subscribes its own handler, and OnDestroy removes that same
            // handler.
            Target.BeforeTakeDamage += TakeMoreDamage;
            Target.LessDamageDealt += lessDamageDealt;

            // Mirrors the rune once to the target's starting facing. Update flips it relative to
            // this state afterwards.
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * startFlip, 
                runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

            // Uses the same offsets for each type as the poison rune, except for Venus and
            // FlameServant2, which sit lower here.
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
                    runeOverHeadTransform.localPosition = new Vector2(0, 1.6f);
                    break; 
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0, 2);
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
            }
        }
    }

    void TakeMoreDamage(object sender, CustomEventArgs customEventArgs)
    {
        // With appliedDamage 5, a hit whose UpdatedValue is 20 leaves this handler at 25.
        customEventArgs.UpdatedValue += appliedDamage;
    }

    protected override void Tick()
    {
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        // The base cleanup runs first. Without a target there is nothing to restore.
        if (!Target) return;
        Target.BeforeTakeDamage -= TakeMoreDamage;
        Target.LessDamageDealt -= lessDamageDealt;
        // Undoes Start with the inverse operation. Because both directions are multiplicative, the
        // restore still holds if other effects scaled these values in between.
        Target.AIPath.speed /= movementReduction;
        Target.AnimationSpeed /= movementReduction;
        Target.AttackTimer *= movementReduction;
        Target.SpecielAttackTimer *= movementReduction;
        Target.AttackDamageDelayTimer *= movementReduction;
        Target.SpecielAttackDamageDelayTimer *= movementReduction;

        // Stops every playing instance of the burden sound group.
        MasterAudio.StopAllOfSound("Spiritual_Burden_1");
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

            // Flips relative to the rune's current scale, and only when the facing has changed
            // since the last flip.
            if (newFlip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1,
                    runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

                startFlip = newFlip;
            }
        }
    }
}
