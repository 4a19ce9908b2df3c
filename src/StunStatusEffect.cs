/*
 * Stuns an enemy by putting it into the stunned state for tickRate times totalTicks and showing
 * the effect above the enemy at a height set for each enemy type. It takes hold only when the
 * target has no status state, or one whose EffectPriority is greater than the stun's. On success
 * it destroys the target's previous CurrentEffect and takes its place. A failed state change
 * destroys the stun at once, and a blocked stun is destroyed when the active state's priority is
 * lower than the stun's.
 */
using UnityEngine;

public class StunStatusEffect : StatusEffect
{

    /// <summary>
    /// Height above the target's pivot. It stays 0 for enemy types not in the table.
    /// </summary>
    float yOffset = 0;

    void Start()
    {
        
        if (Target)
        {
            // A higher EffectPriority number gives way to the stun, and a lower one blocks it.
            if (Target.ActiveStatusState == null || Target.ActiveStatusState.EffectPriority > EnemyStunned.Instance.EffectPriority)
            {

                switch (Target.TargetMachine)
                {
                    case MachineMarker.EarthGolem:
                        yOffset = 2.5f;
                        break;
                    case MachineMarker.EarthSlime:
                        yOffset = 1.2f;
                        break;
                    case MachineMarker.EarthImp:
                        yOffset = 2;
                        break;
                    case MachineMarker.Venus:
                        yOffset = 1.6f;
                        break;
                    case MachineMarker.FafnirianDragon:
                        yOffset = 2.5f;
                        break;
                    case MachineMarker.FlameServant2:
                        yOffset = 1.8f;
                        break;
                    case MachineMarker.Gullinbursti:
                        yOffset = 2;
                        break;
                    case MachineMarker.Surtr:
                        yOffset = 2.6f;
                        break;
                    case MachineMarker.CoilEel:
                        yOffset = 2;
                        break;
                    case MachineMarker.CoralTrickster:
                        yOffset = 2.5f;
                        break;
                    case MachineMarker.Medusozoa:
                        yOffset = 2.4f;
                        break;
                    case MachineMarker.YoungHafgufa:
                        yOffset = 3.8f;
                        break;
                    case MachineMarker.Bluecap:
                        yOffset = 2.22f;
                        break;
                    case MachineMarker.Catoblepas:
                        yOffset = 2.5f;
                        break;
                    case MachineMarker.Jotunn:
                        yOffset = 2.9f;
                        break;
                    case MachineMarker.PolarChameleon:
                        yOffset = 1.77f;
                        break;
                    case MachineMarker.GhoulTree:
                        yOffset = 4.1f;
                        break;
                    case MachineMarker.Graven:
                        yOffset = 2.75f;
                        break;
                    case MachineMarker.RedMistRaven:
                        yOffset = 3.4f;
                        break;
                    case MachineMarker.WildHunt:
                        yOffset = 1.44f;
                        break;
                }

                // Only y is offset here, unlike the rune tables in the other effects, which also
                // shift some types sideways.
                transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y + yOffset, Target.transform.position.z);
                Target.Anim.Play("IdleRight");

                if (Target.MachineInstance.ChangeState(EnemyStunned.Instance, Target))
                {
                    // For example, a tickRate of 0.5 and 6 ticks give an immobilization of 3.
                    Target.ImmobilizedTimer = tickRate * totalTicks;
                }
                else
                {
                    Destroy(gameObject);
                    return;
                }
                // The previous effect, which can be a root that registered itself, is destroyed so
                // that only this stun remains as CurrentEffect.
                if (Target.CurrentEffect != null)
                {
                    Destroy(Target.CurrentEffect.gameObject);
                }
                Target.CurrentEffect = this;
                // The return skips the priority check below, which reads ActiveStatusState.
                return;
            }
        }
        // Reached when the stun was blocked. A blocking state of equal priority leaves this object
        // alive but inactive, and only a lower value destroys it.
        if(Target.ActiveStatusState.EffectPriority < EnemyStunned.Instance.EffectPriority)
        {
            Destroy(gameObject);
        }
    }

    protected override void Tick()
    {
    }
}
