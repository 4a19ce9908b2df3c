/*
 * Ally movement state with two modes, chosen by the name of the scene loaded at index 1. Outside
 * the arena it steers the character controller straight toward the player. In the arena it
 * switches on the pathing component and lets it carry the ally toward its Target. In both modes
 * the ally stops once it is within 0.5 units of Target. Exit halts the pathing component when
 * there is one, and any target state may be entered from here.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "AllyMove", menuName = "States/AllyMove", order = 1)]
public class AllyMove : AllyStates
{
    public static AllyMove Instance { get; private set; }

    [SerializeField] private string stateName = "AllyMove";
    /// <summary>
    /// Set on Enter so Execute keeps one mode for the whole stay. The field lives on the state
    /// asset, so every ally using this asset shares it.
    /// </summary>
    bool arena;
    public override void Enter(Ally user)
    {
        // This needs at least two loaded scenes, because GetSceneAt throws for an index that is
        // out of range.
        arena = SceneManager.GetSceneAt(1).name == "Arena";
        if (!arena)
        {
            user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
        }
        else
        {
            if(user.MyPathing != null)
            {
                user.MyPathing.canMove = true;
                user.MyPathing.canSearch = true;
                // Pathing speed is base MoveSpeed plus ExtraSpeed, e.g. 3 + 1.5 gives 4.5.
                user.MyPathing.speed = user.MyInfo.MoveSpeed + user.ExtraSpeed;
            }
        }
    }

    public override void Execute(Ally user)
    {
        if (!arena)
        {
            // A MoveSpeed of zero is treated as stopped, and both speed and acceleration are
            // refilled from MyInfo before moving.
            if (user.Character.MoveSpeed == 0)
            {
                user.Character.MoveSpeed = user.MyInfo.MoveSpeed;
                user.Character.MoveAccel = user.MyInfo.MoveAccel;
            }

            // Steering aims at the player's position, but the stop check below measures distance
            // to Target instead.
            user.Character.MoveDirection = GameManager.Player.CurrentPosition() - user.transform.Pos2D();
            user.Character.Movement();

            if (Vector2.Distance(user.Target, user.transform.position) < 0.5f)
            {
                user.Stop();
            }
        }
        else
        {
            
            // Inside 0.5 units the pathing is paused on every frame. Outside it, pathing is
            // switched back on with a freshly computed speed, so changes to ExtraSpeed take effect
            // while the ally moves.
            if (Vector2.Distance(user.Target, user.transform.position) < 0.5f)
            {
                if(user.MyPathing != null)
                {
                    user.MyPathing.canMove = false;
                    user.MyPathing.canSearch = false;
                    user.MyPathing.speed = 0;
                }
            }
            else
            {
                if(user.MyPathing != null)
                {
                    user.MyPathing.canMove = true;
                    user.MyPathing.canSearch = true;
                    user.MyPathing.speed = user.MyInfo.MoveSpeed + user.ExtraSpeed;
                }
            }
        }
    }

    public override void Exit(Ally user)
    {
        if(user.MyPathing != null)
        {
            user.MyPathing.canMove = false;
            user.MyPathing.canSearch = false;
            user.MyPathing.speed = 0;
        }
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(AllyMove);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
