/*
 * Runs one frame of an enemy's normal attack. It counts down the enemy's immobilize, attack and
 * damage-delay timers. Once the damage delay has run out, it deals one hit to the player and to
 * each ally within attack range, and plays a sound picked by the enemy's TargetMachine marker.
 * CanAttack works as a one-shot latch, so the hit lands once per attack even though Execute runs
 * every frame. When both the attack and immobilize timers reach zero, the enemy's state machine
 * switches to EnemySpecialAttack.
 */
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "GravenAttack", menuName = "States/GravenAttack", order = 1)]
public class GravenAttack : EnemyAttack
{
    public static GravenAttack Instance { get; private set; }

    public override void Execute(Enemy user)
    {
        // This state only subtracts from these timers and never sets them, so they keep falling
        // below zero on later frames until some other code reloads them.
        user.ImmobilizedTimer -= Time.deltaTime;
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        //player
        if (user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // The latch is cleared before any damage is dealt. Later frames then skip this block
            // even though AttackDamageDelayTimer stays at or below zero.
            user.CanAttack = false;


            // Range is a plain 2D distance between positions. With AttackRange 2, a player 1.5
            // units away is hit and one 2.5 units away is not.
            if (Vector2.Distance(user.transform.Pos2D(), GameManager.Player.transform.Pos2D()) <= user.MyInfo.AttackRange)
            {
                // The amount is AttackDamage minus LessDamageDealt, so 10 - 3 deals 7. The player
                // overload also receives the attacking enemy, while the ally call below receives
                // only the amount.
                GameManager.Player.TakeDamage(user.MyInfo.AttackDamage - user.LessDamageDealt, user);
            }

            // Count is re-read on every pass, and ElementAt from System.Linq fetches each ally by
            // index from AlliesInArena.
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
            {
                if (Vector2.Distance(user.transform.Pos2D(), UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).transform.Pos2D()) <= user.MyInfo.AttackRange)
                {
                    UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).TakeDamage(user.MyInfo.AttackDamage - user.LessDamageDealt);
                }
            }

            // Most markers start their sound only when that group is not already playing, so
            // attacks in quick succession do not stack it. Venus, EarthGolem and EarthSlime play
            // every time. A marker without a case plays nothing.
            switch (user.TargetMachine)
            {
                case MachineMarker.Venus:
                    MasterAudio.PlaySound("Venus_NA_1");
                    break;
                case MachineMarker.Bluecap:
                    if (MasterAudio.IsSoundGroupPlaying("Bluecap_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Bluecap_NA_1");
                    }
                    break;
                case MachineMarker.YoungHafgufa:
                    if (MasterAudio.IsSoundGroupPlaying("Young_Hafgufa_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Young_Hafgufa_NA_1");
                    }
                    break;
                case MachineMarker.CoilEel:
                    if (MasterAudio.IsSoundGroupPlaying("Coil_Eel_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Coil_Eel_NA_1");
                    }
                    break;
                case MachineMarker.CoralTrickster:
                    if (MasterAudio.IsSoundGroupPlaying("Coral_Trickster_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Coral_Trickster_NA_1");
                    }
                    break;
                case MachineMarker.EarthGolem:
                    MasterAudio.PlaySound("Land_Wight_NA_1");
                    break;
                case MachineMarker.FafnirianDragon:
                    if (MasterAudio.IsSoundGroupPlaying("Fafnirian_Dragon_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Fafnirian_Dragon_NA_1");
                    }
                    break;
                case MachineMarker.FlameServant1:
                    if (MasterAudio.IsSoundGroupPlaying("Flame_Servant_L1_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Flame_Servant_L1_NA_1");
                    }
                    break;
                case MachineMarker.FlameServant2:
                    if (MasterAudio.IsSoundGroupPlaying("Flame_Servant_L2_NA_2") == false)
                    {
                        MasterAudio.PlaySound("Flame_Servant_L2_NA_2");
                    }
                    break;
                case MachineMarker.FlameServant3:
                    if (MasterAudio.IsSoundGroupPlaying("Flame_Servant_L3_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Flame_Servant_L3_NA_1");
                    }
                    break;
                case MachineMarker.GhoulTree:
                    if (MasterAudio.IsSoundGroupPlaying("Ghoul_Tree_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Ghoul_Tree_NA_1");
                    }
                    break;
                case MachineMarker.Graven:
                    if (MasterAudio.IsSoundGroupPlaying("Graven_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Graven_NA_1");
                    }
                    break;
                case MachineMarker.Jotunn:
                    if (MasterAudio.IsSoundGroupPlaying("Frost_Giant_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Frost_Giant_NA_1");
                    }
                    break;
                case MachineMarker.Medusozoa:
                    if (MasterAudio.IsSoundGroupPlaying("Medusa_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Medusa_NA_1");
                    }
                    break;
                case MachineMarker.PolarChameleon:
                    if (MasterAudio.IsSoundGroupPlaying("Polar_Chameleon_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Polar_Chameleon_NA_1");
                    }
                    break;
                case MachineMarker.RedMistRaven:
                    if (MasterAudio.IsSoundGroupPlaying("Red_Mist_Raven_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Red_Mist_Raven_NA_1");
                    }
                    break;
                case MachineMarker.Surtr:
                    if (MasterAudio.IsSoundGroupPlaying("Surtr_Pyromancer_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Surtr_Pyromancer_NA_1");
                    }
                    break;
                case MachineMarker.EarthImp:
                    if (MasterAudio.IsSoundGroupPlaying("Bronze_Winged_Hermit_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Bronze_Winged_Hermit_NA_1");
                    }
                    break;
                case MachineMarker.EarthSlime:
                    MasterAudio.PlaySound("Obsidian_Ooze_NA_1");
                    break;
                case MachineMarker.WildHunt:
                    if (MasterAudio.IsSoundGroupPlaying("Lost_Soul_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Lost_Soul_NA_1");
                    }
                    break;
                case MachineMarker.Gullinbursti:
                    if (MasterAudio.IsSoundGroupPlaying("Golden_Fire_Boar_NA_1") == false)
                    {
                        MasterAudio.PlaySound("Golden_Fire_Boar_NA_1");
                    }
                    break;
            }
        }
        //transition
        if (user.AttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            // Both timers must be spent. While the enemy is still immobilized it stays in this
            // state after the attack time ends, and its timers keep draining.
            user.MachineInstance.ChangeState<EnemySpecialAttack>(user);
        }
    }

    /// <summary>
    /// Stores this asset as the static Instance and returns it. One asset is shared by every enemy
    /// in this state, so all per-enemy values live on the Enemy.
    /// </summary>
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
