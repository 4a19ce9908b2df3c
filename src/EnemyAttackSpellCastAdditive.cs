/*
 * Runs an additive spell-casting attack on a per-enemy cooldown, with one asset serving every
 * enemy that uses it. The dictionary timerBetweenAttacks holds each enemy's countdown: Enter
 * registers an enemy at zero and ResetValues forgets all of them. Execute works in two phases.
 * While the countdown is positive it ticks down, and on reaching zero it starts the attack
 * animation and plays the enemy's sound. Otherwise it ticks the attack timers and, once the damage
 * delay has passed, casts the SpellCast matching the enemy's TargetMachine and restarts the
 * countdown.
 */
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyAttackSpellCastAdditive", menuName = "States/EnemyAttackSpellCastAdditive", order = 1)]
public class EnemyAttackSpellCastAdditive : EnemyAttack, IAdditiveState<Enemy>
{


    /// <summary>
    /// Static handle set by SetStateInstance; it points at whichever asset called it last.
    /// </summary>
    public static EnemyAttackSpellCastAdditive Instance { get; private set; }
    [SerializeField]
    private List<SpellCast> casts;
    /// <summary>
    /// Per-enemy countdown until the next attack animation starts, separate from the enemy's own
    /// TimerBetweenAttacks. Execute indexes it directly, so an enemy must pass through Enter before
    /// its first Execute.
    /// </summary>
    private Dictionary<Enemy, float> timerBetweenAttacks = new Dictionary<Enemy, float>();




    public override void ResetValues()
    {
        // Dropping every entry means each enemy gets a fresh zero countdown on its next Enter.
        timerBetweenAttacks.Clear();
    }

    public override void Enter(Enemy user)
    {
        if (!timerBetweenAttacks.ContainsKey(user))//this fixes the attack breaking bug for + entities, they would cast once, set time to max time between attacks. Then if we were killed and respawned, the time between attacks would already be set to max time and never reinitialized.
        {
            timerBetweenAttacks.Add(user, 0.0f);
        }
    }

    public override void Execute(Enemy user)
    {
        // Zero or less means the cooldown is over, and the else branch then waits out the damage
        // delay of the attack in progress.
        if (timerBetweenAttacks[user] > 0.0f)
        {
            timerBetweenAttacks[user] -= Time.deltaTime;
            // True only on the frame the countdown crosses zero, so the animation, the freeze and
            // the sound start once per attack.
            if (timerBetweenAttacks[user] <= 0.0f)
            {
                user.Anim.Play("AttackRight");
                // Locks position and rotation for the wind-up; it is relaxed to FreezeRotation
                // only when the spell fires.
                user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
                // CanAttack lets the else branch cast once for this wind-up.
                user.CanAttack = true;
                // For example, a TimeBetweenAttacks of 3 gives between 3.1 and 4.9 seconds.
                user.TimerBetweenAttacks = user.MyInfo.TimeBetweenAttacks + Random.Range(0.1f, 1.9f);
                // Dividing by AnimationSpeed keeps the timers in step with a faster or slower
                // animation: an AttackAnimationTime of 1.2 at speed 1.5 gives 0.8 seconds.
                user.AttackTimer = user.MyInfo.AttackAnimationTime / user.AnimationSpeed;
                user.AttackDamageDelayTimer = user.MyInfo.AttackAnimationDamageDelay / user.AnimationSpeed;
                // Picks the wind-up sound by enemy kind. Kinds listed with a bare break start
                // silently, and kinds not listed also play nothing.
                switch (user.TargetMachine)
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
                    case MachineMarker.FafnirianDragon:
                        break;
                    case MachineMarker.CoilEel:
                        break;
                    case MachineMarker.RedMistRaven:
                        break;
                    case MachineMarker.YoungHafgufa:
                        MasterAudio.PlaySound("Young_Hafgufa_NA_1");
                        break;
                    case MachineMarker.Medusozoa:
                        MasterAudio.PlaySound("Medusa_NA_1");
                        break;
                    case MachineMarker.WildHunt:
                        MasterAudio.PlaySound("Lost_Soul_SA_1");
                        break;
                    case MachineMarker.Venus:
                        MasterAudio.PlaySound("Venus_NA_1");
                        // Venus also clears its immunity timer and turns its collider back on as
                        // the attack begins.
                        user.ImmuneTimer = 0.0f;
                        user.Collider2D.enabled = true;
                        break;
                    case MachineMarker.Catoblepas:
                        break;
                    case MachineMarker.Bluecap:
                        MasterAudio.PlaySound("Bluecap_NA_1");
                        break;
                    case MachineMarker.CoralTrickster:
                        MasterAudio.PlaySound("Coral_Trickster_NA_1");
                        break;
                    case MachineMarker.EarthGolem:
                        MasterAudio.PlaySound("Land_Wight_NA_1");
                        break;
                    case MachineMarker.FlameServant1:
                        // This and the other IsSoundGroupPlaying checks skip the sound while its
                        // group is still playing, so a new attack does not start it over.
                        if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L1_NA_1"))
                            MasterAudio.PlaySound("Flame_Servant_L1_NA_1");
                        break;
                    case MachineMarker.FlameServant2:
                        MasterAudio.PlaySound("Flame_Servant_L2_NA_2");
                        break;
                    case MachineMarker.FlameServant3:
                        if (!MasterAudio.IsSoundGroupPlaying("Flame_Servant_L3_NA_1"))
                            MasterAudio.PlaySound("Flame_Servant_L3_NA_1");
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
                    case MachineMarker.PolarChameleon:
                        if (!MasterAudio.IsSoundGroupPlaying("Polar_Chameleon_NA_1"))
                            MasterAudio.PlaySound("Polar_Chameleon_NA_1");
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
                    case MachineMarker.Gullinbursti:
                        MasterAudio.PlaySound("Golden_Fire_Boar_NA_1");
                        break;
                }
            }
        }
        else
        {
            user.ImmobilizedTimer -= Time.deltaTime;//this needs to lose time when frozen as well, or our animations will not sync up when the state is exited.
            user.AttackTimer -= Time.deltaTime;
            user.AttackDamageDelayTimer -= Time.deltaTime;
            // Fires once per wind-up, because CanAttack is cleared straight away; later frames
            // only keep ticking the timers.
            if (user.AttackDamageDelayTimer <= 0.0f && user.CanAttack)
            {
                user.CanAttack = false;
                // Releases the position lock from the wind-up while still keeping rotation fixed.
                user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
                SpellCast spellToCastOnTarget = casts.Find(c => c.target == user.TargetMachine);
                // The next wind-up waits the spell's CastingTime plus 0.1 to 1.9 seconds, so a
                // CastingTime of 2 gives 2.1 to 3.9.
                timerBetweenAttacks[user] = spellToCastOnTarget.CastingTime + Random.Range(0.1f, 1.9f);
                // YoungHafgufa passes its own position as both origin and target, so its spell
                // centres on itself instead of aiming at user.Target.
                if (user.TargetMachine == MachineMarker.YoungHafgufa)
                {


                    casts.Find(c => c.target == user.TargetMachine).CastSpell(user.transform.position, user.transform.position, user, user.transform, true);
                }
                else
                {
                    spellToCastOnTarget.CastSpell(user.transform.position, user.Target, user, user.transform, true);
                }
            }
        }
    }
    #region Sets
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    #endregion

}
