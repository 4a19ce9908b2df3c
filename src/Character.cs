/*
 * Drives a Rigidbody2D from a requested MoveDirection. Movement turns the direction into a target
 * velocity, eases Velocity toward it at MoveAccel, writes it to the body, feeds the animator and
 * flips the sprite to face the motion. Player characters with input get a reshaped direction
 * clamped to length 0.5 and footstep sounds. Others move at full MoveSpeed. MoveDirection is
 * overwritten with its processed value on each call, and nothing happens while CanMove is false.
 */
using System;
using DarkTonic.MasterAudio;
using UnityEngine;

[RequireComponent(typeof(Rigidbody2D))]
public class Character : MonoBehaviour
{
    #region Variables

    [SerializeField]
    private float moveSpeed = 100;

    [SerializeField]
    private float moveAccel = 1000;

    [SerializeField]
    private bool facingRight;

    [SerializeField]
    private bool player;

    private Animator animator;

    private float frameDelay = 1.5f;

    private Rigidbody2D rBody;

    #endregion

    #region Properties

    public bool FacingRight
    {
        get { return facingRight; }
        set { facingRight = value; }
    }

    public bool IgnoreFlip { get; set; }

    public Vector2 Velocity { get; set; }

    public Vector2 MoveDirection { get; set; }

    public float MoveSpeed
    {
        get { return moveSpeed; }
        set { moveSpeed = value; }
    }


    public float MoveAccel
    {
        get { return moveAccel; }
        set { moveAccel = value; }
    }

    #endregion

    #region Unity Callbacks

    private void Awake()
    {
        IgnoreFlip = false;
        // Facing is read from the sign of the starting X scale, so this flag and Flip's scale
        // negation stay in step.
        FacingRight = transform.localScale.x > 0;
        rBody = GetComponent<Rigidbody2D>();
        animator = GetComponent<Animator>();
    }

    #endregion

    #region Class Functions

    internal bool CanMove = true;
    public void Movement()
    {
        if (CanMove)
        {
            Vector2 targetVelocity;
            // For a player with input, each component keeps its sign and becomes its square
            // divided by the vector's length, and the result is clamped to 0.5. For example, (1,1)
            // gives about (0.707,0.707), clamped to about (0.354,0.354), and (-1,0) gives
            // (-0.5,0).
            if (MoveDirection != Vector2.zero && player)
            {
                // Play sound if we are NOT dashing
                if (!MasterAudio.IsSoundGroupPlaying("Footstep_Wood_1") && !GameManager.Player.Dashing) MasterAudio.PlaySound("Footstep_Wood_1");

                Vector2 target = MoveDirection;

                MoveDirection = MoveDirection.normalized;

                float x = 0;
                if (target.x < 0f)
                {
                    x = target.x * MoveDirection.x * -1;
                }
                else
                {
                    x = target.x * MoveDirection.x;
                }

                float y = 0;

                if (target.y < 0f)
                {
                    y = target.y * MoveDirection.y * -1;
                }
                else
                {
                    y = target.y * MoveDirection.y;
                }

                MoveDirection = new Vector2(x, y);

                MoveDirection = Vector2.ClampMagnitude(MoveDirection, 0.5f);
                     
            }
            else
            {
                MoveDirection = MoveDirection.normalized;
            }

            // With the default MoveSpeed of 100, a player pressing left targets (-50,0), while a
            // non-player with a unit direction targets a speed of 100.
            targetVelocity = MoveDirection * MoveSpeed;

            if (Velocity != targetVelocity)
            {
                Vector2 oldV = Velocity;
                var oldD = Vector2.Distance(oldV, targetVelocity);
                // Each call steps Velocity toward the target by MoveAccel times deltaTime. From
                // (40,0) toward (50,0) with an acceleration of 1000 and a deltaTime of 0.02, the
                // step of 20 would pass the target, so the distance check snaps it to exactly
                // (50,0).
                Velocity = Velocity + (targetVelocity - Velocity).normalized * MoveAccel*Time.deltaTime;
                if (Vector2.Distance(oldV, Velocity) > oldD)
                {
                    Velocity = targetVelocity;
                }
            }

            rBody.velocity = Velocity;

            if (animator != null)
            {
                if (player)
                {
                    // frameDelay keeps counting down, and the vertical-animation trigger fires
                    // only after it has expired while horizontal velocity is exactly zero, then
                    // waits another 1.5 seconds.
                    frameDelay -= Time.deltaTime;
                    animator.SetFloat("Horizontal", Math.Abs(Velocity.x));
                    if (Velocity.x == 0)
                    {
                        animator.SetFloat("Vertical", Velocity.y);
                    }

                    if (frameDelay <= 0 && Velocity.x == 0)
                    {
                        frameDelay = 1.5f;
                        animator.SetTrigger("GoToVerticalAnim");
                    }
                }
                else
                {
                    animator.SetFloat("Horizontal", Math.Abs(Velocity.x));
                    if (Velocity.x == 0)
                    {
                        animator.SetFloat("Vertical", Velocity.y);
                    }
                }
            }

            if (!IgnoreFlip)
            {
                Flip(Velocity.x);
            }
        }
    }

    public void Flip(float horizontal)
    {
        // Zero horizontal input leaves the facing unchanged, so a stopped or purely vertical mover
        // keeps its last direction.
        if ((horizontal > 0 && !facingRight) || (horizontal < 0 && facingRight))
        {
            // Switch player's facing
            facingRight = !facingRight;

            // Multiply player's X local scale by -1
            Vector3 theScale = transform.localScale;
            theScale.x *= -1;
            transform.localScale = theScale;
        }
    }

    #endregion
}
