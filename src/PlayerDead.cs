using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;

/// <summary>
/// Terminal state. IsReadyToExit always returns false, so the player never leaves it. After the
/// timer runs out, the save is deleted or the player goes back to the lobby.
/// </summary>
[CreateAssetMenuAttribute(fileName = "PlayerDead", menuName = "States/PlayerDead", order = 1)]
public class PlayerDead : PlayerStates
{
    #region Properties
    [SerializeField] private float deathTimer = 1f;
    [SerializeField] private string stateName = "PlayerDead";
    
    [System.NonSerialized] private bool ghostDeath;


    public static PlayerDead Instance { get; private set; }
    #endregion

    #region PlayerDead

    /// <summary>
    /// The function that gets called if we want to transition to the Dead state.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Enter(Player user)
    {
        // Additive states such as casting are stopped first so they cannot act on a dead player.
        user.DisableAllAdditiveStates();
        SteamAchievements.Instance.UpdateStat("DeathCount", 1);
        PlayerInfo.Instance.AlreadyDied = true;

        // Because of the else-if, only one preview is despawned here. The strike-trap check below
        // catches a strike-trap preview that is left when both previews existed.
        if (GameManager.Cursor.CursorProjSim != null)
        {
            UnityObjectPool.Despawn(GameManager.Cursor.CursorProjSim);
            GameManager.Cursor.CursorProjSim = null;
        }
        else if (GameManager.Cursor.CursorStrikeTrapSim != null)
        {
            UnityObjectPool.Despawn(GameManager.Cursor.CursorStrikeTrapSim);
            GameManager.Cursor.CursorStrikeTrapSim = null;
        }
        MasterAudio.PlaySound("Challenge_Lost");
        // This overwrites the serialized deathTimer, so the delay is always 3s whatever value the
        // asset has.
        deathTimer = 3;
        user.Animator.SetBool("CancelAttack", true);

        // About 15% of deaths play the ghost animation. The choice is kept so Execute replays the
        // same animation every frame.
        if (Random.value >= 0.85f)
        {
            user.Animator.Play("Death");
            ghostDeath = true;
        }
        else
        {
            user.Animator.Play("PlayerDeadNoGhost");
            ghostDeath = false;
        }

        user.RBody.constraints = RigidbodyConstraints2D.FreezeAll;

        if (GameManager.Cursor.CursorStrikeTrapSim != null)
        {
            UnityObjectPool.Despawn(GameManager.Cursor.CursorStrikeTrapSim);
            GameManager.Cursor.CursorStrikeTrapSim = null;
        }
    }

    /// <summary>
    /// The function that gets called on update while the Dead state is active.
    /// So we can do some work in here that is only relevant to this activity.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Execute(Player user)
    {
        deathTimer -= Time.deltaTime;
        if (ghostDeath)
        {
            user.Animator.Play("Death");
        }
        else
        {
            user.Animator.Play("PlayerDeadNoGhost");
        }
        if (deathTimer <= 0)
        {
            // The player object is destroyed before the scene transition starts, and nothing below
            // uses user.
            Destroy(user.gameObject);

            if (PlayerInfo.Instance.PermaDeath)
            {
                SaveManager.Instance.DeleteSave(SaveManager.Instance.ActiveSave);
                GameManager.Instance.SceneTransition("DeathScene", true, transitionTime: 2f);
            }
            else
            {
                GameManager.Instance.SceneTransition("Lobby", true, transitionTime: 1.5f);
                // Integer or float halving depends on the type of CurrentGold. For an int, 7
                // becomes 3.
                PlayerInfo.Instance.CurrentGold /= 2; 
            }
        }
    }

    /// <summary>
    /// The function that gets called if we want to transition from the current
    /// to some other state. Can be used to do clean-up stuff related to the state.
    /// Same as Idle.
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    public override void Exit(Player user)
    {
        
    }

    /// <summary>
    /// Parameterless override version of IsReadyToExit. 
    /// </summary>
    /// <param name="user"> The owner of this state. </param>
    /// <param name="targetState"> The state we want to switch into. </param>
    /// <returns> True if we can transition, false otherwise. </returns>
    public override bool IsReadyToExit(Player user, State targetState)
    {
        return false;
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
        StateType = typeof(PlayerDead);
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
