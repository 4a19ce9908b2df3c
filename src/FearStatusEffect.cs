/*
 * Puts an enemy into the EnemyFear state and keeps this effect object hovering above it. Start
 * compares the target's active status state with the fear state's EffectPriority. Only when no
 * state is active, or the active state's priority value is higher, does it switch the target's
 * state machine, set FearTimer and make this the target's current effect. Update then re-applies
 * the per-machine height offset every frame.
 */
using UnityEngine;

public class FearStatusEffect : StatusEffect
{
    private float speed = 200f;
    private float MaxUpAndDown=1;
    private float angle;
    float toDregrees = Mathf.PI / 180;
    private float startHeight;
    float offset;
    void Start()
    {
        if (Target)
        {
            // Fear takes over when nothing is active or the active state's EffectPriority is
            // numerically larger. With equal values, neither this block nor the destroy below
            // runs, and the object stays.
            if (Target.ActiveStatusState == null || Target.ActiveStatusState.EffectPriority > EnemyFear.Instance.EffectPriority)
            {
                //calculate hight of the effect
                switch (Target.TargetMachine)
                {

                    case MachineMarker.EarthGolem:
                        offset = 2.5f;
                        break;

                    case MachineMarker.EarthSlime:
                        offset = 1.2f;
                        break;
                    case MachineMarker.EarthImp:
                        offset = 2;
                        break;
                    case MachineMarker.Venus: offset = 1.6f; break;
                    case MachineMarker.FafnirianDragon: offset = 2.5f; break;
                    case MachineMarker.FlameServant2: offset = 1.8f; break;
                    case MachineMarker.Gullinbursti: offset = 2f; break;
                    case MachineMarker.Surtr: offset = 2.6f; break;
                    case MachineMarker.CoilEel: offset = 2f; break;
                    case MachineMarker.CoralTrickster: offset = 2.5f; break;
                    case MachineMarker.Medusozoa: offset = 2.4f; break;
                    case MachineMarker.YoungHafgufa: offset = 3.8f; break;
                    case MachineMarker.Bluecap: offset = 2.22f; break;
                    case MachineMarker.Catoblepas: offset = 2.5f; break;
                    case MachineMarker.Jotunn: offset = 2.9f; break;
                    case MachineMarker.PolarChameleon: offset = 1.77f; break;
                    case MachineMarker.GhoulTree: offset = 4.1f; break;
                    case MachineMarker.Graven: offset = 2.75f; break;
                    case MachineMarker.RedMistRaven: offset = 3.4f; break;
                    case MachineMarker.WildHunt: offset = 1.44f; break;
                    // Machines not listed keep offset at its default of 0, so the effect sits at
                    // the target's own position.
                    default:
                        break;
                }
                transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y + offset, Target.transform.position.z);
                // Fear lasts for the whole tick budget; for example, 4 ticks at a tickRate of 0.5
                // give a FearTimer of 2.
                Target.FearTimer = totalTicks * tickRate;
                Target.MachineInstance.ChangeState(EnemyFear.Instance, Target);
                // The previous effect object is destroyed before this one registers, so the
                // target's CurrentEffect slot names only this effect.
                if (Target.CurrentEffect != null)
                {
                    Destroy(Target.CurrentEffect.gameObject);
                }
                Target.CurrentEffect = this;
                return;
            }
        }
        // When fear did not take over and the active state's priority value is lower than fear's,
        // this effect object is discarded.
        if (Target.ActiveStatusState.EffectPriority < EnemyFear.Instance.EffectPriority)
        {
            Destroy(gameObject);
        }
    }
    protected override void Tick()
    {

    }

    protected override void Update()
    {
        base.Update();
        if (Target != null)
        {
            // Re-reading the target's position each frame keeps the effect at the same height
            // above it as it moves.
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y + offset, Target.transform.position.z);
        }

    }
}
