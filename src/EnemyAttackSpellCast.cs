/*
 * Ranged form of the enemy attack. It keeps the base Exit and exit rules, but when the damage
 * delay elapses it turns the enemy toward its target and casts the spell whose target matches the
 * enemy's type, in place of melee damage. CoilEel enemies also get the static pulse additive state
 * on entry. A sound chosen by type plays on the cast frame. The same return to movement, or
 * hand-off to the reference state, as in the melee attack follows.
 */
using System;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu(fileName = "EnemyAttackSpellCast", menuName = "States/EnemyAttackSpellCast", order = 1)]
public class EnemyAttackSpellCast : EnemyAttack
{
    [SerializeField]
    private List<SpellCast> casts;
    
    public static EnemyAttackSpellCast Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        // The base Enter still plays the animation, freezes the rigidbody and plays the entry
        // sound.
        base.Enter(user);
        if (user.TargetMachine == MachineMarker.CoilEel)
        {
            // Added on top of the attack state rather than replacing it.
            user.MachineInstance.ActivateAdditiveState(user, StaticPulseCoil.Instance);
        }
    }

    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        user.AttackTimer -= Time.deltaTime;
        // Same timer countdown as the melee attack, with the timers set by the previous Exit.
        user.AttackDamageDelayTimer -= Time.deltaTime;
        if (user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // Cleared at once so the spell is cast only once per attack.
            user.CanAttack = false;

            // Flips the sprite through localScale.x: 1 when the target is at or to the right of
            // the enemy, -1 when it is to the left.
            if (user.Target.x >= user.transform.position.x)
            {
                var localScale = user.transform.localScale;
                localScale.x = 1;
                user.transform.localScale = localScale;
            }
            else
            {
                var localScale = user.transform.localScale;
                localScale.x = -1;
                user.transform.localScale = localScale;
            }
            
            // Find takes the first cast in the list whose target equals this enemy's marker; the
            // spell starts at the enemy and aims at user.Target.
            casts.Find(c => c.target == user.TargetMachine).CastSpell(user.transform.position, user.Target, user, user.transform, true);

            // These sounds play on the cast frame, in addition to any sound base.Enter played at
            // the start.
            switch (user.TargetMachine)
            {
                case MachineMarker.Gullinbursti:
                    MasterAudio.PlaySound("Golden_Fire_Boar_NA_1");
                    break;

                case MachineMarker.WildHunt:
                    MasterAudio.PlaySound("Lost_Soul_SA_1");
                    break;

                case MachineMarker.CoilEel:
                    MasterAudio.PlaySound("Coil_Eel_NA_1");
                    break;

                case MachineMarker.FafnirianDragon:
                    MasterAudio.PlaySound("Fafnirian_Dragon_NA_1");
                    break;
                
                case MachineMarker.RedMistRaven:
                    MasterAudio.PlaySound("Red_Mist_Raven_NA_1");
                    break;
                
                case MachineMarker.Venus:
                    MasterAudio.PlaySound("Venus_NA_1");
                    // Venus becomes hittable again by losing its immunity and re-enabling its
                    // collider when it casts.
                    user.ImmuneTimer = 0;
                    user.Collider2D.enabled = true;
                    break;

                case MachineMarker.Bluecap:
                    MasterAudio.PlaySound("Bluecap_NA_1");
                    break;

                case MachineMarker.YoungHafgufa:
                    MasterAudio.PlaySound("Young_Hafgufa_NA_1");
                    break;

                case MachineMarker.CoralTrickster:
                    MasterAudio.PlaySound("Coral_Trickster_NA_1");
                    break;

                case MachineMarker.EarthGolem:
                    MasterAudio.PlaySound("Land_Wight_NA_1");
                    break;

                case MachineMarker.FlameServant1:
                    // This sound starts only when its group is not already playing, so repeated
                    // casts do not stack it.
                    if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L1_NA_1"))
                    {
                        MasterAudio.PlaySound("Flame_Servant_L1_NA_1");
                    }
                    break;

                case MachineMarker.FlameServant2:
                    MasterAudio.PlaySound("Flame_Servant_L2_NA_2");
                    break;

                case MachineMarker.FlameServant3:
                    if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L3_NA_1"))
                    {
                        MasterAudio.PlaySound("Flame_Servant_L3_NA_1");
                    }
                    break;

                case MachineMarker.GhoulTree:
                    MasterAudio.PlaySound("Ghoul_Tree_NA_1");
                    break;

                case MachineMarker.Graven:
                    MasterAudio.PlaySound("Graven_NA_1");
                    break;

                case MachineMarker.Jotunn:
                    MasterAudio.PlaySound("Frost_Giant_NA_1");
                    break;

                case MachineMarker.Medusozoa:
                    MasterAudio.PlaySound("Medusa_NA_1");
                    break;

                case MachineMarker.PolarChameleon:
                    if (!MasterAudio.IsSoundGroupPlaying("Polar_Chameleon_NA_1"))
                    {
                        MasterAudio.PlaySound("Polar_Chameleon_NA_1");
                    }
                    break;

                case MachineMarker.Surtr:
                    MasterAudio.PlaySound("Surtr_Pyromancer_NA_1");
                    break;

                case MachineMarker.EarthImp:
                    MasterAudio.PlaySound("Bronze_Winged_Hermit_NA_1");
                    break;
                
                case MachineMarker.EarthSlime:
                    MasterAudio.PlaySound("Obsidian_Ooze_NA_1");
                    break;
            }
        }

        // Returns to movement only after both the attack timer and any immobilization have run
        // out.
        if (user.AttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        else
        {
            if (user.ImmobilizedTimer > 0)
            {
                // While immobilized, control goes to the reference state if one is set; otherwise
                // the enemy stays in this state.
                if (user.ReferenceState)
                {
                    user.MachineInstance.ChangeState(user.ReferenceState, user);
                }
            }
        }
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
