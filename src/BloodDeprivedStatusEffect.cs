/*
 * Puts the target enemy to sleep until it is next damaged, and keeps a rune over its head mirrored
 * with the enemy's facing. Start records which way the enemy faces and places the rune at a height
 * chosen by enemy type. It then freezes the enemy's body, halts its pathing and animation, and
 * hooks WakeUp to the enemy's OnDamageTaken event. The first damage event after that runs WakeUp,
 * which unhooks itself and restores movement. Meanwhile Update mirrors the rune whenever the
 * enemy's x scale changes sign.
 */
using UnityEngine;

/// <summary>
/// Handles putting an enemy into a sleeping state.
/// </summary>
public class BloodDeprivedStatusEffect : StatusEffect
{
    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Sign of the target's x scale as last seen: 1, -1, or 0 if the scale was exactly zero at
    /// Start. Update's sign is always 1 or -1, so a 0 here makes the first Update mirror the rune
    /// once.
    /// </summary>
    int startFlip = 0;

    #region Unity Functions

    // Start is called before the first frame update
    void Start()
    {
        if (Target)
        {
            // Start does not apply this sign to the rune's own scale, so Update's mirroring is
            // always relative to the rune's prefab orientation.
            if (Target.transform.localScale.x > 0)
            {
                startFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                startFlip = -1;
            }
        }

        // Set rune offset based on individual configs
        switch (Target.TargetMachine)
        {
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
            case MachineMarker.FlameServant2:
                runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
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
            // Types without a case keep the rune at its prefab local position.
            default:
                break;
        }

        // Stop Unit
        Target.asleep = true;
        // FreezeAll also locks position, so forces cannot move the sleeping enemy. WakeUp later
        // relaxes this to FreezeRotation only.
        Target.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        // The first damage event after this point wakes the enemy. WakeUp removes the handler, so
        // later hits do nothing here.
        Target.OnDamageTaken += WakeUp;

        // Stop path
        if (Target.TargetMachine != MachineMarker.Catoblepas && Target.TargetMachine != MachineMarker.Gullinbursti)
        {
            if (Target.AIPath != null)
            {
                Target.AIPath.canMove = false;
                Target.AIPath.canSearch = false;
            }
        }

        // Set idle anim
        Target.Stop();
        // This needs an Animator on the enemy's GameObject, or the SetFloat calls throw. Zeroing
        // both parameters leaves the animator with no movement direction.
        var animator = Target.GetComponent<Animator>();
        animator.SetFloat("Horizontal", 0f);
        animator.SetFloat("Vertical", 0f);
    }

    /// <summary>
    /// Runs on the target's first damage event after Start. The type test for re-enabling pathing
    /// reads the machine of e.TargetSender.
    /// </summary>
    private void WakeUp(object sender, CustomEventArgs e)
    {
        Target.OnDamageTaken -= WakeUp;
        // Returns the body to rotation-only locking, so it can move again.
        Target.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        if (e.TargetSender.TargetMachine != MachineMarker.Catoblepas && e.TargetSender.TargetMachine != MachineMarker.Gullinbursti)
        {
            if (Target.AIPath != null)
            {
                Target.AIPath.canMove = true;
                Target.AIPath.canSearch = true;
            }
        }
        Target.asleep = false;
    }

    /// <summary>
    /// Sleep needs no periodic work; Start and WakeUp do it all.
    /// </summary>
    protected override void Tick()
    {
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
            // Example: the enemy starts facing left (scale x -1, startFlip -1), then turns so its
            // scale x becomes 1. newFlip is 1, so the rune's x scale is negated and startFlip
            // becomes 1, and the rune stays mirrored until the next turn.
            if (newFlip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                startFlip = newFlip;
            }
        }
    }
    #endregion
}
