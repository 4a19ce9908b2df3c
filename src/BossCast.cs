/*
 * Abstract boss casting state. SelectCast, called by the casting evaluator, picks the first ready
 * spell (or the first in the list when waitForReady is false), plays a projectile or trap
 * animation, and reports the full casting time as the wait. Execute then casts that spell at the
 * player halfway through that time and, if GoBackToState is set, switches to it. Subclasses supply
 * the instance and may preselect a cast themselves.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[CreateAssetMenu(fileName = "BossCast", menuName = "States/BossCast", order = 1)]
public abstract class BossCast : EnemyStates
{
    [SerializeField] private string stateName = "BossCast";

    [SerializeField]
    internal List<SpellCast> casts = default;

    [NonSerialized]
    internal EnemyStates GoBackToState = null;

    float spawnSpellTimer;
    protected SpellCast selectedCast = null;

    public virtual bool SelectCast(Enemy user, out float waitingTime, bool waitForReady = true)
    {
        if (waitForReady)
        {
            for (int i = 0; i < casts.Count; i++)
            {
                if (casts[i].ReadyToCast)
                {
                    selectedCast = casts[i];
                    break;
                }
            }
        }
        else
        {
            // When readiness is not required, the first cast is taken, so casts must not be empty.
            selectedCast = casts[0];
        }

        // selectedCast is cleared after each cast, so here it is null when no spell was ready,
        // unless an earlier selection was never cast.
        if (selectedCast != null)
        {
            // E.g. a 2-second casting time gives a 1-second delay before the spell and a 2-second
            // wait before the next selection.
            spawnSpellTimer = selectedCast.CastingTime / 2;
            waitingTime = selectedCast.CastingTime;
            if (selectedCast.prerequisite == Prerequisite.ProjectileCastPrerequisite)
            {
                user.Anim.Play("CastProjectile");
            }
            else
            {
                user.Anim.Play("CastTrapStrike");
            }
            return true;
        }
        else
        {
            // The short wait makes the evaluator try again almost at once when nothing is ready.
            waitingTime = 0.01f;
            return false;
        }
    }

    public override void Execute(Enemy user)
    {
        // The >= 0 guard makes the spell fire only once; afterwards the timer stays negative until
        // the next SelectCast.
        if (spawnSpellTimer >= 0)
        {
            spawnSpellTimer -= Time.deltaTime;
            if(spawnSpellTimer < 0)
            {
                selectedCast.CastSpell(user.transform.position, GameManager.Player.transform.position, user, user.transform);
                selectedCast = null;
                if (GoBackToState != null)
                {
                    user.MachineInstance.ChangeState(GoBackToState, user);
                }
            }
        }
    }
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }
    public override void SetStateType()
    {
        StateType = typeof(BossCast);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }
}
