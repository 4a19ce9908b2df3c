/*
 * Ground-slam special attack for an enemy. Enter plays a scream or a stomp animation depending on
 * the machine, then runs the base entry. Execute runs three timers. When the damage delay ends, a
 * single hit lands: it spawns dust scaled to the attack range, shakes the camera, leaves cracks,
 * and damages the player and each ally within range, also stunning the player for one second. The
 * state then returns to movement once the attack and immobilize timers are done, or switches to
 * the enemy's immobilized state if one is set.
 */
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;

[RequireState(typeof(EnemyTargeting))]
[CreateAssetMenu(fileName = "ArcaneGolemSpecial", menuName = "States/ArcaneGolemSpecial", order = 1)]
public class ArcaneGolemSpecial : EnemySpecialAttack
{
    public static ArcaneGolemSpecial Instance { get; private set; }

    [SerializeField]
    FadeOut attackDustPrefab;
    [SerializeField]
    GameObject stunEffectPrefab;
    [SerializeField]
    GameObject attackCracksPrefab;

    public override void Enter(Enemy user)
    {
        if (user.TargetMachine == MachineMarker.WildHunt)
        {
            user.Anim.Play("WildHuntScream");
            DarkTonic.MasterAudio.MasterAudio.PlaySound("Lost_Soul_NA_1");
        }
        else
        {
            user.Anim.Play("StumpRight");
        }
        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;

        // CanAttack is cleared at once, so the hit resolves on one frame even though the delay
        // timer stays below zero afterwards.
        if (user.SpecielAttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            user.CanAttack = false;

            if(user.TargetMachine != MachineMarker.WildHunt)
            {
                if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Land_Wight_SA_1"))
                {
                    DarkTonic.MasterAudio.MasterAudio.PlaySound("Land_Wight_SA_1");
                }
            }
            FadeOut fadeOut = Instantiate(attackDustPrefab) as FadeOut;
            fadeOut.transform.position = user.transform.position;
            // The dust gets a uniform scale equal to SpecialAttackRange, e.g. a range of 3 scales
            // it by 3 on each axis.
            fadeOut.transform.localScale = new Vector3(user.MyInfo.SpecialAttackRange, user.MyInfo.SpecialAttackRange, user.MyInfo.SpecialAttackRange);
            CameraShake.Shake(0.1F, 0.2F);
            // The cracks spawn one unit below the dust's position.
            Vector2 attackOrigin = new Vector2(fadeOut.transform.position.x, fadeOut.transform.position.y - 1f);
            Instantiate(attackCracksPrefab, attackOrigin, Quaternion.identity);
            if (Vector2.Distance(user.transform.Pos2D(), GameManager.Player.transform.Pos2D()) <= user.MyInfo.SpecialAttackRange)
            {
                // Damage is SpecialDamage minus LessDamageDealt, e.g. 20 - 5 = 15; no lower bound
                // is applied here.
                GameManager.Player.TakeDamage(user.MyInfo.SpecialDamage - user.LessDamageDealt, user);
                // The one-second immobile timer is set before the player's state change.
                GameManager.Player.ImmobileTimer = 1.0F;
                GameManager.Player.MachineInstance.ChangeState<PlayerImmobile>(GameManager.Player);
                Instantiate(stunEffectPrefab, new Vector3(GameManager.Player.transform.position.x, GameManager.Player.transform.position.y + 1.5F, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform); //Effect when its player
            }

            // Allies in range take the same reduced damage as the player but get no stun and no
            // effect.
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
            {
                if (Vector2.Distance(user.transform.Pos2D(), UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).transform.Pos2D()) <= user.MyInfo.SpecialAttackRange)
                {
                    UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).TakeDamage(user.MyInfo.SpecialDamage - user.LessDamageDealt);
                }
            }
        }

        // Returning to movement needs both timers finished. Otherwise, once the delay has passed,
        // an assigned ImmobilizedState takes over.
        if (user.SpecielAttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }

        else if (user.SpecielAttackDamageDelayTimer <= 0f && user.ImmobilizedState != null)
        {
            user.MachineInstance.ChangeState(user.ImmobilizedState, user);
        }
    }

    /// <summary>
    /// Interruptions, death and respawn can always cut in. Any other target waits until
    /// SpecielAttackTimer has run out.
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if (targetState.StateType == interruptionType ||
            targetState == EnemyDeath.Instance ||
            targetState == EnemySpawning.Instance)
        {
            return true;
        }

        else if (user.SpecielAttackTimer <= 0f)
            return true;

        return false;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }


}
