/*
 * Roots an enemy in place with a snare visual chosen by the spell that caused it, and releases the
 * enemy when that spell despawns or the enemy dies. Start detaches the effect from its parent,
 * then picks an animator flag and a sound. Only if the target has no active status state does it
 * position the snare and switch the enemy into the rooted state, immobilized for totalTicks times
 * tickRate. Either OnDespawn overload plays the release animation, clears ImmobilizedState and
 * destroys the object half a second later. OnDestroy then zeroes the timer unless the target is
 * immobilized by something else.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class RootStatusEffect : StatusEffect
{
    [SerializeField]
    Animator animator;

    public void Start()
    {
        // Unparenting keeps the snare in world space, so it stays where it is placed rather than
        // following its former parent.
        transform.SetParent(null);
        // When bloodRoot is set, it takes precedence over the spell type and skips the spell
        // switch entirely.
        if (bloodRoot)
        {
            animator.SetBool("BloodRoot", true);
            // Each sound plays only if its group isn't already playing, so several roots at once
            // don't stack the same sound.
            if (!MasterAudio.IsSoundGroupPlaying("Blood_Tentacles_1"))
            {
                MasterAudio.PlaySound("Blood_Tentacles_1");
            }
        }
        else
        {
            switch (spellObject.Spell)
            {
                case SpellEnum.BloodBoil:
                    animator.SetBool("BloodRoot", true);

                    if (!MasterAudio.IsSoundGroupPlaying("Blood_Tentacles_1"))
                    {
                        MasterAudio.PlaySound("Blood_Tentacles_1");
                    }
                    break;

                case SpellEnum.LightPrison:
                    // HailStorm below reuses this lightning chain sound but with the ice animation
                    // flag.
                    animator.SetBool("LightSnare", true);
                    if (!MasterAudio.IsSoundGroupPlaying("Lightning_Chain_1"))
                    {
                        MasterAudio.PlaySound("Lightning_Chain_1");
                    }
                    break;

                case SpellEnum.HailStorm:
                    animator.SetBool("IceSnare", true);
                    if (!MasterAudio.IsSoundGroupPlaying("Lightning_Chain_1"))
                    {
                        MasterAudio.PlaySound("Lightning_Chain_1");
                    }
                    break;

                case SpellEnum.FlameDash:
                    animator.SetBool("FireSnare", true);
                    if (!MasterAudio.IsSoundGroupPlaying("Firechain_1"))
                    {
                        MasterAudio.PlaySound("Firechain_1");
                    }
                    break;

                // EarthSpikes sets no animator flag and only plays its sound.
                case SpellEnum.EarthSpikes:

                    if (!MasterAudio.IsSoundGroupPlaying("Snare_Roots_1"))
                    {
                        MasterAudio.PlaySound("Snare_Roots_1");
                    }
                    break;
            }
        }
        // A target already in any status state is not rooted, and the effect is destroyed instead.
        if (Target && Target.ActiveStatusState == null)
        {
            // Baseline placement for every spell. Only EarthSpikes and BloodBoil are then shifted
            // by an offset for each enemy type.
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);
            if (spellObject != null)
            {
                if (spellObject.Spell == SpellEnum.EarthSpikes || spellObject.Spell == SpellEnum.BloodBoil)
                {
                    switch (Target.TargetMachine)
                    {
                        case MachineMarker.EarthGolem:
                            // Assigning a Vector2 to position sets z to 0, unlike the Vector3 copy
                            // above that keeps the target's z.
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1f);
                            break;
                        case MachineMarker.FlameServant2:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -0.3f);
                            break;
                        case MachineMarker.Gullinbursti:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -0.4f);
                            break;
                        case MachineMarker.FireImp:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, 0);
                            break;
                        case MachineMarker.EarthImp:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, 0);
                            break;
                        case MachineMarker.EarthSlime:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, 0.02f);
                            break;
                        case MachineMarker.FafnirianDragon:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -0.7f);
                            break;
                        case MachineMarker.Venus:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -0.7f);
                            break;
                        case MachineMarker.Surtr:
                            transform.position = Target.transform.Pos2D() + new Vector2(0.02f, -1.29f);
                            break;
                        case MachineMarker.Bluecap:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1);
                            break;
                        case MachineMarker.Catoblepas:
                            transform.position = Target.transform.Pos2D() + new Vector2(-0.5f, -1);
                            break;
                        case MachineMarker.CoilEel:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -2.34f);
                            break;
                        case MachineMarker.CoralTrickster:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1f);
                            break;
                        case MachineMarker.YoungHafgufa:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1);
                            break;
                        case MachineMarker.WildHunt:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1);
                            break;
                        case MachineMarker.RedMistRaven:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1);
                            break;
                        case MachineMarker.PolarChameleon:
                            transform.position = Target.transform.Pos2D() + new Vector2(-0.4f, -1f);
                            break;
                        case MachineMarker.Graven:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1f);
                            break;
                        case MachineMarker.Medusozoa:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1f);
                            break;
                        case MachineMarker.Jotunn:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -1.2f);
                            break;
                        case MachineMarker.GhoulTree:
                            transform.position = Target.transform.Pos2D() + new Vector2(0, -2.39f);
                            break;
                    }
                }
            }
            // The result of ChangeState decides whether the root takes hold. On success, the
            // immobilization lasts totalTicks times tickRate (4 ticks at 0.5 gives 2), and the
            // enemy's CurrentEffect points at this object.
            if (Target.MachineInstance.ChangeState(EnemyRooted.Instance, Target))
            {
                Target.ImmobilizedTimer = totalTicks * tickRate;
                Target.CurrentEffect = this;
            }
            else
            {
                // The return skips subscribing to despawn and death, since this object is being
                // destroyed.
                Destroy(gameObject);
                return;
            }
                
            if (spellObject != null)
            {
                // Despawning the spell releases the root early through the parameterless
                // OnDespawn.
                spellObject.OnDespawn += OnDespawn;
            }
        }
        else
        {
            Destroy(gameObject);
            return;
        }
        if (Target != null)
        {

            // Registers the Enemy overload, so the enemy's death also releases the root.
            Target.MachineInstance.FindStateOfType<EnemyDeath>().AddOnDeathEnter(Target, OnDespawn);
        }
    }

    /// <summary>
    /// Death callback. It ignores the enemy passed in and does exactly what the parameterless
    /// overload does.
    /// </summary>
    void OnDespawn(Enemy obj)
    {
        // Skips the release once isDestroyed is set, so a second trigger does nothing.
        if (!isDestroyed)
        {
            // Fires the release animation and turns off the blood variant before the object is
            // removed.
            animator.SetTrigger("Root");
            animator.SetBool("BloodRoot", false);
            // Clearing ImmobilizedState is what lets OnDestroy zero the timer when the delayed
            // destroy runs, unless it is set again in the meantime.
            Target.ImmobilizedState = null;
            // The half-second delay leaves time for the Root trigger's animation to play.
            Destroy(gameObject, 0.5f);
        }
    }
    void OnDespawn()
    {
        if (!isDestroyed)
        {
            animator.SetTrigger("Root");
            animator.SetBool("BloodRoot", false);
            Target.ImmobilizedState = null;
            Destroy(gameObject, 0.5f);
        }
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        
        // Stop targets from being immobilized if it's not immobilized from another source
        if (Target != null && Target.ImmobilizedState == null)
        {
            Target.ImmobilizedTimer = 0;
        }
    }

    /// <summary>
    /// No work per tick. The root is applied once in Start and ends through the release paths.
    /// </summary>
    protected override void Tick()
    {
    }
}
