/*
 * Boss special attack that fires rings of eight ice shards, one ring every castTime seconds. Enter
 * removes the BossDamageTracker additive state and makes the boss immune with no time limit. Exit
 * restores both. IsReadyToExit allows leaving only after three rings have fired. castTimes and
 * castTimer are fields of the shared asset, not of the enemy.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NeveIceShardHell", menuName = "States/NeveIceShardHell", order = 1)]
public class NeveIceShardHell : EnemySpecialAttack
{
    public static NeveIceShardHell Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        base.Enter(user);
        user.MachineInstance.DeactivateAdditiveState(user, BossDamageTracker.Instance);
        // The first ring fires a full castTime after entry, not on entry. With castTime 1, rings
        // fire at 1, 2 and 3 seconds.
        castTimes = 3;
        castTimer = castTime;
        user.ImmuneTimer = float.PositiveInfinity;
    }
    [SerializeField]
    private float castTime;
    [SerializeField]
    private SpellCast iceShards;

    private int castTimes;
    private float castTimer;
    
    public override void Execute(Enemy user)
    {
        castTimer -= Time.deltaTime;
        if(castTimer <= 0)
        {
            user.Anim.Play("CastTrapStrike");
            castTimes--;
            castTimer = castTime;
            Vector2 directionVector = new Vector2(1, 0);
            float angleOffset = Random.Range(-44, 44);
            // The eight shards are 45 degrees apart, turned by a whole-number offset from -44 to
            // 43. Each call passes the bare direction as the target point, not a point offset from
            // the boss.
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(45 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(90 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(135 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(180 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(225 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(270 + angleOffset), user, user.transform);
            iceShards.CastSpell(user.transform.position, directionVector.Rotate(315 + angleOffset), user, user.transform);
        }
    }
    public override void Exit(Enemy user)
    {
        base.Exit(user);
        user.MachineInstance.ActivateAdditiveState(user, BossDamageTracker.Instance);
        // Setting ImmuneTimer to zero ends the unlimited immunity granted in Enter.
        user.ImmuneTimer = 0;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return castTimes <= 0;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
