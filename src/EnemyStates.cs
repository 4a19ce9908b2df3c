using System;
using UnityEngine;

/// <summary>
/// Generic type for all Enemy states.
/// </summary>
public abstract class EnemyStates : StateGeneric<Enemy>
{
    /// <summary>
    /// Holds the EnemyStatusStates type so subclasses can compare other states against that family.
    /// </summary>
    protected Type interruptionType = typeof(EnemyStatusStates);

    public virtual void ResetValues() { }

    public override void Enter(Enemy user) { }

    public override void Execute(Enemy user) { }

    public override void Exit(Enemy user) { }
}
