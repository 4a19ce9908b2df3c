/*
 * Keeps a roster of enemies in this movement state and spaces them evenly on a circle around the
 * player that turns over time. Enter adds an enemy to the shared list and turns on the spell-cast
 * additive state if it is not already active. Exit removes the enemy, so each enemy's slot comes
 * from its place in the list. Execute waits out a shared start delay set by ResetValues, then
 * eases the enemy toward its slot and flips its sprite to face the player.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemyCirclePlayer", menuName = "States/EnemyCirclePlayer", order = 1)]
public class EnemyCirclePlayer : EnemyMovement
{
    /// <summary>
    /// One list serves every enemy in this state, because the asset is shared; list order sets each
    /// enemy's angle.
    /// </summary>
    private List<Enemy> enemies = new List<Enemy>();

    [System.NonSerialized] float waitTimer = 0;

    public static EnemyCirclePlayer Instance { get; private set; }

    public override void ResetValues()
    {
        enemies.Clear();
        waitTimer = 1.3f;
    }

    public override void Enter(Enemy user)
    {
        enemies.Add(user);
        if(!user.AdditiveStates.ContainsKey(EnemyAttackSpellCastAdditive.Instance))
        {
            user.MachineInstance.ActivateAdditiveState(user, EnemyAttackSpellCastAdditive.Instance);
        }
    }

    public override void Execute(Enemy user)
    {
        // The delay is one shared value, and every enemy's Execute takes a frame's time off it, so
        // with three enemies it runs out about three times sooner.
        if (waitTimer >= 0)
        {
            waitTimer -= Time.deltaTime;
        }

        if(waitTimer <= 0)
        {
            Rotation(user, enemies.IndexOf(user), enemies.Count, GameManager.Player.transform);
        }
        
        if (user.transform.position.x > GameManager.Player.transform.position.x)
        {
            user.transform.localScale = new Vector3(-.5f, .5f, 1);
        }
        else
        {
            user.transform.localScale = new Vector3(.5f, .5f, 1);
        }

    }

    private void Rotation(Enemy user, int myIndex, float allFollowers, Transform target)
    {
        // Index over count gives the slot's share of a full turn: index 1 of 4 gives 0.25 × 2π =
        // π/2, so four enemies sit a quarter turn apart on a 4.5-unit radius.
        float ang = myIndex / allFollowers * Mathf.PI * 2;
        Vector2 myPosition = target.position;
        float t = Time.time * user.MyInfo.MoveSpeed + ang;
        float x = Mathf.Cos(t) * 4.5f + myPosition.x;
        float y = Mathf.Sin(t) * 4.5f + myPosition.y;
        // Lerping by three times the frame time moves the enemy part of the way each frame, which
        // smooths any jump in its slot when the roster changes.
        user.transform.position = Vector2.Lerp(user.transform.position, new Vector2(x, y), Time.deltaTime * 3);
    }

    public override void Exit(Enemy user)
    {
        enemies.Remove(user);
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
