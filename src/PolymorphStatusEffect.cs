/*
 * Turns an enemy into a chicken while the effect lives. It swaps the enemy's animator controller,
 * forces a chicken state and disables its additive states. OnDestroy restores all three. Dummy
 * targets are refused with a floating label, and the effect is destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

public class PolymorphStatusEffect : StatusEffect
{
    [SerializeField]
    RuntimeAnimatorController chickenController;

    /// <summary>
    /// Controller saved in Start. OnDestroy restores anything only when this is non-null, that is,
    /// only when the polymorph was actually applied.
    /// </summary>
    RuntimeAnimatorController targetController;

    List<IAdditiveState<Enemy>> statesToReActivate;

    protected override void Tick()
    {
    }

    private void Start()
    {
        if (Target && Target.TargetMachine == MachineMarker.Dummy)
        {
            GameManager.ObjectBuilder.BuildFlyingLabelText(Target.transform.Pos2D(), "Can't be polymorphed", PlayerCasting.Instance.PickUp);
            Destroy(gameObject);
        }
        else if (Target)
        {
            // Applies only when the target has no status state, or one whose priority value is
            // greater than the stun's. Otherwise the object stays but changes nothing.
            if (Target.ActiveStatusState == null || Target.ActiveStatusState.EffectPriority > EnemyStunned.Instance.EffectPriority)
            {
                targetController = Target.Anim.runtimeAnimatorController;

                Target.Anim.runtimeAnimatorController = chickenController;
                Target.MachineInstance.ChangeState(EnemyChicken.Instance, Target);
                Target.DisableAllAdditiveStates(out statesToReActivate);
                Target.Polymorphed = true;
            }

        }
    }

    protected override void OnDestroy()
    {
        if (Target && targetController)
        {
            Target.Anim.runtimeAnimatorController = targetController;
            // Returns the enemy to movement, not to whatever state it was in before.
            Target.MachineInstance.ChangeState<EnemyMovement>(Target);

            if (statesToReActivate != null)
            {
                for (int i = 0; i < statesToReActivate.Count; i++)
                {
                    // Re-enables the same additive states that DisableAllAdditiveStates handed
                    // back in Start.
                    Target.MachineInstance.ActivateAdditiveState(Target, statesToReActivate[i]);
                }
            }
            Target.Polymorphed = false;
        }
        base.OnDestroy();
    }

}
