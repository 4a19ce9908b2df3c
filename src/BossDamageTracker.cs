/*
 * Turns damage taken by a boss into state changes. An additive state subscribes to the enemy's
 * damage event and, on each hit, asks a per-boss DamageReaction two things. A crossed health
 * threshold starts BossTalk, and otherwise enough hits start EnemySpecialAttack. The reaction is
 * chosen by machine marker on Enter and released, together with the handler, on Exit.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BossDamageTracker", menuName = "States/BossDamageTracker", order = 1)]
public class BossDamageTracker : EnemyStates, IAdditiveState<Enemy>
{
    #region Variables
    public static BossDamageTracker Instance { get; private set; }

    [SerializeField] string stateName = "BossDamageTracker";
    [SerializeField] List<DamageReaction> reactions;
    [NonSerialized] DamageReaction chosenReaction;
    #endregion

    #region IAdditiveState Methods
    /// <summary>
    /// Rewinds each reaction's threshold index, so a new fight checks thresholds from the first
    /// entry.
    /// </summary>
    public override void ResetValues()
    {
        for (int i = 0; i < reactions.Count; i++)
        {
            reactions[i].percentageElementAt = 0;
        }
    }
    #endregion

    #region State Methods
    public override void Enter(Enemy user)
    {
        // A null reaction means the handler is not subscribed, so repeated Enter calls before Exit
        // do not add TrackDamage twice.
        if (chosenReaction == null)
        {
            chosenReaction = reactions.Find(r => r.BossMark == user.TargetMachine);
            user.OnDamageTaken += TrackDamage;
        }
    }

    void TrackDamage(object sender, CustomEventArgs e)
    {
        if (GameManager.Instance.BossIsTalking)
        {
            return;
        }

        // Health is passed as a percentage: 300 of 400 gives 75. A threshold hit takes priority,
        // and the hit counter does not advance on that hit.
        if (chosenReaction.PercentageReact(e.TargetSender.CurrentHealth * 100f / e.TargetSender.MaxHealth))
        {
            e.TargetSender.MachineInstance.ChangeState<BossTalk>(e.TargetSender);
        }

        else
        {
            if (chosenReaction.React())
            {
                e.TargetSender.MachineInstance.ChangeState<EnemySpecialAttack>(e.TargetSender);
            }
        }
    }

    public override void Exit(Enemy user)
    {
        chosenReaction = null;
        user.OnDamageTaken -= TrackDamage;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(BossDamageTracker);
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

[Serializable]
public class DamageReaction
{
    #region Variables
    [SerializeField] internal MachineMarker BossMark;
    [SerializeField, Range(1, 10)] int minDamageCount, maxDamageCount;
    [NonSerialized] int damageCount, damageCounter;
    [SerializeField] List<int> percentageReactions;
    [NonSerialized] internal int percentageElementAt;
    #endregion

    /// <summary>
    /// Only the current threshold is tested. With 75, 50 and 25 and health at 40, one call passes
    /// 75 and the next hit passes 50. The method returns false once the list is used up.
    /// </summary>
    public bool PercentageReact(float currentPercent)
    {
        if (percentageReactions.Count > percentageElementAt)
        {
            bool retVal = currentPercent <= percentageReactions[percentageElementAt];

            if(retVal)
            {
                percentageElementAt++;
            }
            return retVal;
        }

        return false;
    }

    /// <summary>
    /// The integer Random.Range excludes its maximum, so 2 and 5 give 2, 3 or 4 hits. A zero count
    /// means no target has been drawn yet.
    /// </summary>
    public bool React()
    {
        if (damageCount == 0)
        {
            damageCount = UnityEngine.Random.Range(minDamageCount, maxDamageCount);
        }

        damageCounter++;
        bool retVal = damageCount <= damageCounter;
        if (retVal)
        {
            damageCount = UnityEngine.Random.Range(minDamageCount, maxDamageCount);
            damageCounter = 0;
        }

        return retVal;
    }
}
