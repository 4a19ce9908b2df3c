/*
 * Controller for Enemy operators; TargetStates reports EnemyStates as the base type of their
 * states.
 */
using System;
using UnityEngine;

[RequireState(typeof(EnemyDeath))]
public class EnemyController : StateControllerGeneric<Enemy>
{
    private System.Type targetStates = typeof(EnemyStates);

    public override Type TargetStates()
    {
        return targetStates;
    }
}
