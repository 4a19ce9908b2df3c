/*
 * Player state that walks the player straight up for a fixed time. It then stops them, calls
 * OnReachedTargetPosition and returns to PlayerDefault. The timer runs only while the body is not
 * frozen in position. Exit is refused until the walk is done, unless the player dies.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PlayerAuto", menuName = "States/PlayerAuto", order = 1)]
public class PlayerAuto : PlayerStates
{
    float timer;
    bool reachedTargetPosition;

    [SerializeField] string stateName = "PlayerAuto";

    public System.Action OnReachedTargetPosition { get; set; }

    public static PlayerAuto Instance { get; private set; }

    public override void Enter(Player user)
    {
        // The walk lasts 1.65 seconds, or 1 second when the active challenge season is Blood.
        timer = 1.65f;

        if (UnitySingleton<GameManager>.Instance.ActiveChallenge.Season == Season.Blood)
        {
            timer = 1;
        }

        reachedTargetPosition = false;

        if (GameManager.Player != null && GameManager.Player.PlayerUI != null)
        {
            // Hides the spell bar during the walk.
            GameManager.Player.PlayerUI.SpellbarGroup.alpha = 0;
        }
    }

    public override void Execute(Player user)
    {
        // A body frozen in both position axes and rotation pauses both the countdown and the walk.
        if (user.RBody.constraints != (RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation))
        {
            timer -= Time.deltaTime;

            if (timer <= 0)
            {
                // Set before ChangeState so IsReadyToExit allows the switch to PlayerDefault.
                reachedTargetPosition = true;

                if (OnReachedTargetPosition != null)
                {
                    OnReachedTargetPosition();
                }

                user.Character.MoveDirection = Vector2.zero;
                user.Character.MoveSpeed = 0;
                user.Character.MoveAccel = 0;
                user.MachineInstance.ChangeState(PlayerDefault.Instance, user);
                return;
            }

            // Moves up at speed 12 with acceleration 60 each frame until the timer expires.
            user.Character.MoveDirection = new Vector2(0, 1);
            user.Character.MoveSpeed = 12;
            user.Character.MoveAccel = 60;
            user.Character.Movement();
        }
    }

    public override void Exit(Player user)
    {
        user.Character.Velocity = Vector2.zero;
    }

    public override bool IsReadyToExit(Player user, State targetState)
    {
        if (targetState == PlayerDead.Instance)
        {
            return true;
        }

        return reachedTargetPosition;
    }

    public override void SetStateType()
    {
        StateType = typeof(PlayerAuto);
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
