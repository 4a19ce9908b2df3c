using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

/// <summary>
/// The agent object that has the behaviors chosen by a state-machine.
/// </summary>
/// <typeparam name="T">The same type as the agent object that will have behaviors chosen by this state-machine.</typeparam>
public abstract class MachineOperator<T> : MonoBehaviour where T : MachineOperator<T>
{
    /// <summary>
    /// Callback returned by the machine's OperatorSetup; it is invoked with this operator when the
    /// object is destroyed.
    /// </summary>
    private Action<T> onDestroy;

    /// <summary>
    /// The current active state behavior that the state-machine is using for this agent.
    /// </summary>
    public StateGeneric<T> ActiveState { get; set; }

    /// <summary>
    /// Maps each additive state to whether it is running. Deactivating a state keeps its entry and
    /// only sets its flag to false.
    /// </summary>
    private Dictionary<IAdditiveState<T>, bool> additiveStates = new Dictionary<IAdditiveState<T>, bool>();

    /// <summary>
    /// A seperate collection of behaviors outside of regular states that can run simultaneously.
    /// </summary>
    public Dictionary<IAdditiveState<T>, bool> AdditiveStates { get { return additiveStates; } }

    /// <summary>
    /// The instance of the current state mahcine this Agent is using.
    /// </summary>
    public StateMachine<T> MachineInstance { get; private set; }

    /// <summary>
    /// Uses the registered machine whose Mark matches. The machine is initialised before this
    /// operator hands it the additive-state callbacks.
    /// </summary>
    protected void Init(MachineMarker mark)
    {
        MachineInstance = StateMachine<T>.Instances.Find(i => i.Mark == mark);
        MachineInstance.Init();
        onDestroy = MachineInstance.OperatorSetup((T)this, ExecuteAdditiveStates, ChangeAdditiveStateStatus);
    }

    /// <summary>
    /// Turns off all additive states in the object.
    /// </summary>
    public void DisableAllAdditiveStates()
    {
        for(int i = 0; i < additiveStates.Keys.Count; i++)
        {
            MachineInstance.DeactivateAdditiveState((T)this, additiveStates.Keys.ElementAt(i));
        }
    }

    /// <summary>
    /// Overload that also outputs the list of additive states that were active before being turned off.
    /// </summary>
    /// <param name="activeStates">Returned list of additive states that were active.</param>
    public void DisableAllAdditiveStates(out List<IAdditiveState<T>> activeStates)
    {
        activeStates = new List<IAdditiveState<T>>();

        // Active flags are collected before the loop below, so the list reflects the states that
        // were running beforehand.
        foreach(KeyValuePair<IAdditiveState<T>, bool> addState in additiveStates)
        {
            if (addState.Value)
                activeStates.Add(addState.Key);
        }

        for (int i = 0; i < additiveStates.Keys.Count; i++)
        {
            MachineInstance.DeactivateAdditiveState((T)this, additiveStates.Keys.ElementAt(i));
        }
    }

    public void ChangeAdditiveStateStatus(T user, IAdditiveState<T> state, bool active)
    {
        if (state == null)
        {
            return;
        }

        // The first call for a state adds it, and later calls only update its flag. Enter or Exit
        // runs on every call, even when the flag is unchanged.
        if(!additiveStates.ContainsKey(state))
        {
            additiveStates.Add(state, active);
        }
        else
        {
            additiveStates[state] = active;
        }

        if (active)
            state.Enter(user);
        else
            state.Exit(user);
    }

    /// <summary>
    /// Calls Execute only on states whose flag is true. Registered states that are inactive are
    /// skipped.
    /// </summary>
    private void ExecuteAdditiveStates(T user)
    {
        for (int i = 0; i < additiveStates.Count; i++)
        {
            if (additiveStates[additiveStates.Keys.ElementAt(i)])
                additiveStates.Keys.ElementAt(i).Execute(user);
        }
    }

    /// <summary>
    /// OnDestroy Override when handling state machine operators
    /// </summary>
    protected virtual void OnDestroy()
    {
        // Null when Init was never called, so destruction then notifies nothing.
        if(onDestroy != null)
            onDestroy((T)this);
    }
}
