/*
 * Additive state that turns a boss toward the player every frame by setting FacingRight and the
 * sign of its local x scale. When ScaleChange is set, it receives the new scale before that scale
 * is applied.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BossTrackPlayer", menuName = "States/BossTrackPlayer", order = 1)]
public class BossTrackPlayer : EnemyStates, IAdditiveState<Enemy>
{
    #region Variables
    public static BossTrackPlayer Instance { get; private set; }

    [SerializeField] string stateName = "BossTrackPlayer";
    internal System.Action<Vector3> ScaleChange;
    #endregion

    #region State Locations
    public override void Execute(Enemy user)
    {
        Vector3 dir;
        // A player to the left gives scale x 1 and FacingRight false; level with or to the right
        // gives x -1 and FacingRight true. The y and z scale are kept.
        if (GameManager.Player.transform.position.x < user.transform.position.x)
        {
            user.Character.FacingRight = false;
            dir = user.transform.localScale;
            dir.x = 1;
            if (ScaleChange != null)
            {
                ScaleChange(dir);
            }
            user.transform.localScale = dir;
        }
        else
        {
            user.Character.FacingRight = true;
            dir = user.transform.localScale;
            dir.x = -1;
            if (ScaleChange != null)
            {
                ScaleChange(dir);
            }
            user.transform.localScale = dir;
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(BossTrackPlayer);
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
    #endregion
}
