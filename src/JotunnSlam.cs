/*
 * Special attack for an enemy. Once the special damage delay runs out, it fires four ice-shard
 * spells a quarter turn apart around a random angle, spawns a dust effect sized to the attack
 * range and shakes the camera. It then damages the player and allies in range, sometimes freezing
 * the player. CanAttack limits this to one burst per entry. Afterwards it returns to EnemyMovement
 * when the special and immobilize timers are done, or hands over to the enemy's ImmobilizedState
 * if one is set.
 */
using System.Linq;
using UnityEngine;
using DarkTonic.MasterAudio;

[CreateAssetMenu(fileName = "JotunnSlam", menuName = "States/JotunnSlam", order = 1)]
public class JotunnSlam : EnemySpecialAttack
{
    public static JotunnSlam Instance { get; private set; }
    [SerializeField] FadeOut attackDustPrefab;

    [SerializeField]
    GameObject frezzeeffectprefab;

    [SerializeField] SpellCast iceShards;

    
    public override void Enter(Enemy user)
    {
        base.Enter(user);
        user.Anim.Play("AttackRight");
    }

    public override void Execute(Enemy user)
    {
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;

        if (user.SpecielAttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            Vector2 directionVector = new Vector2(1, 0);
            // Random.Range with int arguments gives a whole number from -44 to 43. The four shards
            // are aimed 0, 90, 180 and 270 degrees from that offset. Each target is a point one
            // unit away from the enemy.
            float angleOffset = Random.Range(-44, 44);
            iceShards.CastSpell(user.transform.position, user.transform.Pos2D() + directionVector.Rotate(angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, user.transform.Pos2D() + directionVector.Rotate(90 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, user.transform.Pos2D() + directionVector.Rotate(180 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, user.transform.Pos2D() + directionVector.Rotate(270 + angleOffset), user, user.transform);
            //Set can attack so this does not execute immediately and attack more than once
            user.CanAttack = false;
            if (MasterAudio.IsSoundGroupPlaying("Frost_Giant_SA_1") == false)
            {
                MasterAudio.PlaySound("Frost_Giant_SA_1");
            }
            var attackDust = Instantiate(attackDustPrefab) as FadeOut;
            attackDust.transform.position = user.transform.position;
            // The dust is scaled evenly by SpecialAttackRange, so a range of 3 gives a scale of 3
            // on every axis.
            attackDust.transform.localScale = new Vector3(user.MyInfo.SpecialAttackRange, user.MyInfo.SpecialAttackRange, user.MyInfo.SpecialAttackRange);
            CameraShake.Shake(.1f, .2f);
            
            
            
            if (Vector2.Distance(user.transform.Pos2D(), GameManager.Player.transform.Pos2D()) <= user.MyInfo.SpecialAttackRange)
            {
                //Hit Player
                GameManager.Player.TakeDamage(user.MyInfo.SpecialDamage - user.LessDamageDealt, user);
                // Random.Range(0, 10) returns 0 to 9, and only 6 to 9 pass this test, so 4 in 10
                // hits freeze the player.
                if (Random.Range(0, 10) > 5)
                {
                    // The immobile time is set before the state change. The freeze effect is
                    // parented to the player, 1.5 units below them, so it moves with them.
                    GameManager.Player.ImmobileTimer = 1;
                    GameManager.Player.MachineInstance.ChangeState<PlayerImmobile>(GameManager.Player);
                    Instantiate(frezzeeffectprefab, new Vector3(GameManager.Player.transform.position.x, GameManager.Player.transform.position.y - 1.5f, GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);

                }
            }
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.AlliesInArena.Count; i++)
            {
                if (Vector2.Distance(user.transform.Pos2D(), UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).transform.Pos2D()) <= user.MyInfo.SpecialAttackRange)
                {
                    UnitySingleton<GameManager>.Instance.AlliesInArena.ElementAt(i).TakeDamage(user.MyInfo.SpecialDamage - user.LessDamageDealt);
                }
            }
        }
        //transition
        if (user.SpecielAttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            // Reached only when both timers are spent. Otherwise the branch below may hand over to
            // the immobilized state.
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        //if the enemy gets attacked while attacking, it transitions into immobilized state with remaining time additive instead of into idle first and then to immobilized
        else if (user.SpecielAttackDamageDelayTimer <= 0 && user.ImmobilizedState != null)
        {
            // Reached only after the damage delay has passed, so the burst has already fired
            // before the hand-over.
            user.MachineInstance.ChangeState(user.ImmobilizedState, user);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Stun and death cut the attack short at any time. Every other target state waits until
        // SpecielAttackTimer runs out.
        if(targetState == EnemyStunned.Instance || targetState == EnemyDeath.Instance)
        {
            return true;
        }
        return user.SpecielAttackTimer <= 0;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
