/*
 * Keeps a boss immune as an additive state until exactly one enemy is left in the arena, then
 * gives that boss its fighting setup. Enter sets infinite immunity and restarts the Terrarian
 * countdown, and Exit clears the immunity. Execute runs each frame and withdraws the projectile
 * prerequisite. Once the arena count drops to one, it branches on the boss's machine marker to
 * swap additive states, change the main state and despawn leftover scripted spells.
 */
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "BossCheckForOneEnemy", menuName = "States/BossCheckForOneEnemy", order = 1)]
public class BossCheckForOneEnemy : EnemyStates, IAdditiveState<Enemy>
{
    /// <summary>
    /// Set by SetStateInstance, so it is null until that call has run.
    /// </summary>
    public static BossCheckForOneEnemy Instance { get; private set; }

    [SerializeField] string stateName = "BossCheckForOneEnemy";
    /// <summary>
    /// Counts down across frames only in the Terrarian branch and is reset on Enter, so each
    /// Terrarian run starts from the full duration.
    /// </summary>
    [NonSerialized] float timer = 0.6f;

    #region State Methods
    public override void Enter(Enemy user)
    {
        // Infinity keeps the boss immune for as long as it waits here; Exit and the Terrarian
        // branch set it back to zero.
        user.ImmuneTimer = Mathf.Infinity;
        timer = 0.6f;
    }

    public override void Exit(Enemy user)
    {
        user.ImmuneTimer = 0;
    }

    public override void Execute(Enemy user)
    {
        // Cleared every frame while waiting, so the prerequisite stays unmet; of the branches
        // below, only Terrarian sets it back to true.
        if (user.ProjectilePrerequisite != null)
        {
            user.ProjectilePrerequisite.SetAchievedPrerequisite(false);
        }

        // With two or more enemies left, or none, nothing else happens and the same check repeats
        // next frame.
        if (GameManager.Instance.EnemiesInArena.Count == 1)
        {
            switch (user.TargetMachine)
            {
                case MachineMarker.Ashbel:
                    // Additive states are dropped before BossWalkToMiddle is entered, and that
                    // state's Enter activates the damage tracker for Ashbel.
                    user.DisableAllAdditiveStates();
                    user.MachineInstance.ChangeState(BossWalkToMiddle.Instance, user);
                    // The scripted cast's arch spell goes back to the pool once the boss takes
                    // over.
                    UnityObjectPool.Despawn(AshbelScriptedCast.Instance.ArchSpell);
                    break;
                case MachineMarker.Elymas:
                    user.DisableAllAdditiveStates();
                    // Elymas keeps its main state and only gains player tracking and its cast
                    // evaluator.
                    user.MachineInstance.ActivateAdditiveState(user, BossTrackPlayer.Instance);
                    user.MachineInstance.ActivateAdditiveState(user, ElymasCastEvaluator.Instance);
                    UnityObjectPool.Despawn(ElymasScriptedCast.Instance.ArchSpell);
                    break;
                case MachineMarker.Neve:
                    user.DisableAllAdditiveStates();
                    // The first ChangeState call runs before the children are hidden. In a boss's
                    // machine the EnemyMovement type is BossWalkToMiddle, which is entered again
                    // below once the evaluator is active; its next update ends the immunity.
                    user.MachineInstance.ChangeState<EnemyMovement>(user);

                    // Every child not listed in DontDestroyChildOnDeath is hidden. The listed ones
                    // are switched on after the state changes below, whether or not they were
                    // active before.
                    foreach (Transform child in user.transform)
                    {
                        if (!user.DontDestroyChildOnDeath.Contains(child.gameObject))
                        {
                            child.gameObject.SetActive(false);
                        }
                    }
                    user.MachineInstance.ActivateAdditiveState(user, NeveEvaluator.Instance);
                    user.MachineInstance.ChangeState(BossWalkToMiddle.Instance, user);
                    user.MachineInstance.ActivateAdditiveState(user, BossTrackPlayer.Instance);

                    for (int i = 0; i < user.DontDestroyChildOnDeath.Count; i++)
                    {
                        user.DontDestroyChildOnDeath[i].SetActive(true);
                    }
                    break;
                case MachineMarker.Terrarian:
                    // Example: at 60 frames per second the 0.6 second timer reaches zero after
                    // about 36 frames; until then the teleport animation is replayed and the
                    // evaluator is switched off on every frame.
                    timer -= Time.deltaTime;
                    user.Anim.Play("TerrarianTeleportJump");
                    user.MachineInstance.DeactivateAdditiveState(user, TerrarianEvalutator.Instance);
                    if (timer <= 0)
                    {
                        // Removing itself stops further updates, so the closing steps below run
                        // once.
                        user.MachineInstance.DeactivateAdditiveState(user, this);
                        // The sorting layer saved by TerrarianTalk is restored and the boss is
                        // placed at the world origin before its evaluator resumes.
                        user.SpriteRenderer.sortingLayerName = TerrarianTalk.Instance.OldSortingLayer;
                        user.transform.position = Vector2.zero;
                        user.MachineInstance.ActivateAdditiveState(user, TerrarianEvalutator.Instance);
                        user.ImmuneTimer = 0;
                        if (user.ProjectilePrerequisite != null)
                        {
                            user.ProjectilePrerequisite.SetAchievedPrerequisite(true);
                        }
                    }
                    break;
                case MachineMarker.Parthax:
                    // Parthax is held in place: pathfinding stops and speed is zeroed before the
                    // rise animation is triggered.
                    ParthaxScriptedCast.Instance.OutOfPool = true;
                    user.DisableAllAdditiveStates();
                    user.AIPath.canMove = false;
                    user.AIPath.canSearch = false;
                    user.AIPath.speed = 0;
                    user.Anim.SetTrigger("Rise");
                    user.Collider2D.enabled = true;
                    // Index 0 must exist in DontDestroyChildOnDeath. Unlike in the Neve branch,
                    // that child is hidden rather than shown.
                    user.DontDestroyChildOnDeath[0].SetActive(false);
                    user.MachineInstance.ActivateAdditiveState(user, BossTrackPlayer.Instance);
                    user.MachineInstance.ActivateAdditiveState(user, ParthaxCastEvaluator.Instance);
                    break;
            }
        }
    }

    /// <summary>
    /// Always true, so any other state may replace or remove this one at any time.
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(BossCheckForOneEnemy);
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
