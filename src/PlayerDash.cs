using UnityEngine;
using UnityEngine.SceneManagement;
using System;

/// <summary>
/// Short dash with a fixed 0.3s duration. While dashing, the player sprite is hidden and
/// after-images are spawned along the path.
/// </summary>
[CreateAssetMenuAttribute(fileName = "PlayerDash", menuName = "States/PlayerDash", order = 1)]
public class PlayerDash : PlayerStates
{
	#region Properties
    [SerializeField] private string stateName = "PlayerDash";
    [SerializeField] private SpriteRenderer afterImage;
    [SerializeField] private float afterImageTime = 0.05f;

    private float afterImageTimer;
    private float angle;
    private Vector2 dashVec;
    private float currentDashTime;
    internal Action<bool> OnDashDone;

    public static PlayerDash Instance { get; private set; }

    #endregion

    #region PlayerDash

    /// <summary>
    /// The function that gets called if we want to transition to the Dashing state.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Enter(Player user)
	{
        user.Dashing = true;
        // With no last move input the dash goes right, so dashVec is never zero.
        dashVec = PlayerActions.Instance.Move.LastValue.normalized;
        if(dashVec == Vector2.zero)
        {
            dashVec = new Vector2(1, 0).normalized;
        }
        currentDashTime = 0.3f;

        
        user.SpriteRenderer.enabled = false;
        user.PlayerDashReference.SetActive(true);
        // This reads the scene at index 1, so at least two scenes must be loaded. The layer is 12
        // in the Arena scene and 0 elsewhere. Exit always puts the layer back to 10.
        if (SceneManager.GetSceneAt(1).name != "Arena")
        {
            user.gameObject.layer = 0;
        }
        else
        {
            user.gameObject.layer = 12;
        }
        user.DashCooldown = 3f;
        // The animation speed is roughly 1/cooldown less a small margin. With a 3s cooldown it is
        // 0.3333 - 0.033 = 0.3003.
        user.PlayerUI.dashCooldown.speed = (1f / user.DashCooldown - 0.033f);
        user.PlayerUI.dashCooldown.Play("DashCoolDownIndication");
        afterImageTimer = afterImageTime;

    }

    /// <summary>
    /// The function that gets called on update while the Dashing state is active.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Execute(Player user)
	{
        afterImageTimer -= Time.deltaTime;
        currentDashTime -= Time.deltaTime;
        // A ghost is spawned every afterImageTime seconds, by default 0.05s, so about 6 ghosts
        // over a 0.3s dash. It is mirrored to match the horizontal velocity.
        if(afterImageTimer <= 0)
        {
            Vector3 theScale = Vector3.one;
            theScale.x = user.RBody.velocity.x >= 0 ? 1 : -1;
            SpriteRenderer ghost = Instantiate(afterImage);
            ghost.transform.position = user.transform.position;
            ghost.transform.localScale = theScale;
            ghost.sortingOrder = user.SpriteRenderer.sortingOrder;
            
            afterImageTimer = afterImageTime;
        }
        
        user.Character.MoveDirection = dashVec;
        
        user.Character.MoveSpeed = 60f;
        user.Character.MoveAccel = 700f;

        user.Character.Movement();
    }

    /// <summary>
    /// The function that gets called if we want to transition from the current
    /// to some other state. Can be used to do clean-up stuff related to the state.
    /// Same as Idle.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Exit(Player user)
	{
        user.PlayerDashReference.SetActive(false);
        user.Dashing = false;
        user.SpriteRenderer.enabled = true;
        user.Character.IgnoreFlip = false;
        user.gameObject.layer = 10;
        user.transform.rotation = Quaternion.identity;
        // The idle facing comes from the dash direction, using the same four quadrants as the
        // channelling animations.
        angle = Mathf.Atan2(dashVec.y, dashVec.x) * Mathf.Rad2Deg;
        user.Character.Velocity = Vector2.zero;
        user.Character.MoveDirection = Vector2.zero;
        if (angle >= -45 && angle <= 45)
        {
            user.Animator.Play("IdleRight");
            user.Character.Flip(1);
        }
        else if (angle >= 45 && angle <= 135)
        {
            user.Animator.Play("IdleBack");
        }
        else if (angle >= 135 || angle <= -135)
        {
            user.Animator.Play("IdleRight");
            user.Character.Flip(-1);
        }
        else if (angle >= -135 && angle <= -45)
        {
            user.Animator.Play("IdleFront");
        }

        // Subscribers always receive false. The null check covers the case where nobody is
        // subscribed.
        if (OnDashDone != null)
        {
            OnDashDone(false);

        }
    }

    /// <summary>
    /// Parameterless override version of IsReadyToExit. 
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    /// <param name="targetState"> The state we want to switch into. </param>
    /// <returns> True if we can transition, false otherwise. </returns>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        // Only death and immobilisation can cut a dash short.
        if (targetState == PlayerDead.Instance || targetState == PlayerImmobile.Instance)
        {
            return true;
        }
        return currentDashTime < 0;
    }
    #endregion
    #region State

    /// <summary>
    /// Sets the state's type.
    /// 
    /// Must be set in implementation in order to allow state machine
    /// to determine the current state's type.
    /// </summary>
    public override void SetStateType()
    {
	    StateType = typeof(PlayerDash);
    }

    /// <summary>
    /// Sets the state's name.
    /// 
    /// Must be set in implementation in order to allow the state machine
    /// to display the current state's name to the user.
    /// </summary>
    public override void SetStateName()
    {
	    StateName = stateName;
    }
    
    /// <summary>
    /// Sets and returns the state's singleton instance.
    /// 
    /// Must be set in implementation in order to allow property
    /// to reference the singleton.
    /// </summary>
    /// <returns> The state's singleton. </returns>
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
