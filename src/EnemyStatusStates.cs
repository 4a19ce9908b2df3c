/*
 * Base for enemy status-effect states. While active, the state registers itself as the enemy's
 * active status state and clears it on exit. Each status carries an inspector-set priority.
 */
using UnityEngine;

public abstract class EnemyStatusStates : EnemyStates
{
    [SerializeField]
    private int effectPriority;
    public int EffectPriority { get { return effectPriority; } }
    [SerializeField]
    private string stateName = "EnemyStatusState";

    public override void Enter(Enemy user)
    {
        // Only one status is tracked. Entering a second status overwrites the first, and leaving
        // either one clears the slot to null.
        user.ActiveStatusState = this;
    }
    public override void Exit(Enemy user)
    {
        user.ActiveStatusState = null;
    }
    /// <summary>
    /// Subclasses that do not override this report the shared base type rather than their own.
    /// </summary>
    public override void SetStateType() => StateType = typeof(EnemyStatusStates);
    public override void SetStateName() => StateName = stateName;
}
