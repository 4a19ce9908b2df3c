/*
 * Turns the left stick's last Move value into single up, down, left and right steps for menu
 * navigation. Each direction property is true only when the stick is past the 0.4 deadzone on that
 * axis and the shared cooldown has run out. Reading a true value starts a 0.4-second cooldown that
 * blocks all four directions.
 */
using UnityEngine;

public class LeftStickUIMovement : MonoBehaviour
{
    private float deadzone = 0.4f;

    private float delayTime = 0.4f; 
    private float delayTimer;

    /// <summary>
    /// Reading a true value uses up a step. When the stick is held diagonally, whichever direction
    /// is read first in a frame wins.
    /// </summary>
    public bool Up
    {
        get
        {
            var result = PlayerActions.Instance.Move.LastValue.y >= deadzone && delayTimer <= 0;
            if (result)
            {
                delayTimer = delayTime;
            }
            return result;
        }
    }
    public bool Down
    {
        get
        {
            var result = PlayerActions.Instance.Move.LastValue.y <= -deadzone && delayTimer <= 0;
            if (result)
            {
                delayTimer = delayTime;
            }
            return result;
        }
    }
    public bool Left
    {
        get
        {
            var result = PlayerActions.Instance.Move.LastValue.x <= -deadzone && delayTimer <= 0;
            if (result)
            {
                delayTimer = delayTime;
            }
            return result;
        }
    }
    public bool Right
    {
        get
        {
            var result = PlayerActions.Instance.Move.LastValue.x >= deadzone && delayTimer <= 0;
            if (result)
            {
                delayTimer = delayTime;
            }
            return result;
        }
    }

    private void Update()
    {
        if (delayTimer >= 0)
        {
            // While paused (timeScale 0), unscaled time is used so the cooldown still runs out and
            // menus stay navigable.
            delayTimer -= (Time.timeScale == 0) ? Time.unscaledDeltaTime : Time.deltaTime;
        }
    }

}
