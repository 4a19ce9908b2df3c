/*
 * Special attack in which the Terrarian jumps to one of several set positions. Enter picks a
 * position that differs from the previous one, holds the casting evaluator for twice the jump time
 * and makes the enemy immune for the same span. When the jump timer crosses zero, Execute
 * teleports the enemy and fires eight stone barrages in a ring.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianJump", menuName = "States/TerrarianJump", order = 1)]
public class TerrarianJump : EnemySpecialAttack
{
    /// <summary>
    /// Remembers the last landing spot on the shared asset, so consecutive jumps avoid landing
    /// twice in a row at the same place.
    /// </summary>
    [System.NonSerialized]
    private Vector2 chosenJumpPos = Vector2.zero;
    [SerializeField]
    private Vector2[] jumpPositions;
    [SerializeField]
    private float jumpTime = 0.6f;
    [SerializeField]
    private SpellCast stoneBarrage;
    private float jumpTimer;

    public static TerrarianJump Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        int randomIndex = Random.Range(0, jumpPositions.Length);
        // When the random pick repeats the last spot, the neighbouring index is used instead: the
        // next one for index 0 and the previous one otherwise.
        if (chosenJumpPos != jumpPositions[randomIndex])
        {
            chosenJumpPos = jumpPositions[randomIndex];
        }
        else
        {
            if (randomIndex == 0)
            {
                chosenJumpPos = jumpPositions[randomIndex + 1];
            }
            else
            {
                chosenJumpPos = jumpPositions[randomIndex - 1];
            }
        }
        // With the default jumpTime of 0.6, the evaluator waits 1.2 seconds and immunity also
        // lasts 1.2 seconds.
        TerrarianEvalutator.Instance.WaitingTime = jumpTime * 2f;
        user.Anim.Play("TerrarianTeleportJump");
        jumpTimer = jumpTime;
        user.ImmuneTimer = jumpTime * 2f;
    }

    public override void Execute(Enemy user)
    {
        // The teleport fires only on the frame the timer first drops below zero. After that, the
        // check is false and Execute does nothing.
        if (jumpTimer >= 0f)
        {
            jumpTimer -= Time.deltaTime;
            if (jumpTimer < 0f)
            {
                user.transform.position = chosenJumpPos;
                Vector2 direction = new Vector2(1f, 0f);
                // The integer Random.Range excludes its upper bound, giving a shift of -44 to 43
                // for the whole ring.
                var number = Random.Range(-44, 44);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(number), user, user.transform, false);
                // Eight casts spaced 45 apart from the same random shift form an even ring that is
                // rotated differently on each jump.
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(45f + number), user, user.transform, false);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(90f + number), user, user.transform, false);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(135f + number), user, user.transform, false);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(180f + number), user, user.transform, false);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(225f + number), user, user.transform, false);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(270f + number), user, user.transform, false);
                stoneBarrage.CastSpell(user.transform.position, direction.Rotate(315f + number), user, user.transform, false);
            }
        }
    }

    public override void Exit(Enemy user)
    {
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
