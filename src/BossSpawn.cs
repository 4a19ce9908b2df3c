/*
 * Boss spawn state. It drops additive states and reuses the base spawn, then waits for
 * ImmobilizedTimer to run out. After that it tells GameManager the boss is done, marks the boss as
 * talking and switches it to its movement state with player tracking.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "BossSpawn", menuName = "States/BossSpawn", order = 1)]
public class BossSpawn : EnemySpawning
{
    #region Variables
    public static BossSpawn Instance { get; private set; }
    #endregion

    #region State Methods

    public override void Enter(Enemy user)
    {
        user.DisableAllAdditiveStates();
        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        if (user.ImmobilizedTimer <= 0)
        {
            GameManager.Instance.BossDoneSpawning();
            // While this flag is set, BossWalkToMiddle and BossDamageTracker skip their work.
            GameManager.Instance.BossIsTalking = true;
            user.MachineInstance.ChangeState<EnemyMovement>(user);
            user.MachineInstance.ActivateAdditiveState(user, BossTrackPlayer.Instance);
        }
    }
    #endregion

    #region StateGeneric Methods
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
