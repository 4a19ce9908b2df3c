using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// A base class that will be applied to all StateControllers.
/// </summary>
public abstract class StateController : ScriptableObject
{
    [SerializeField]
    private List<State> allowedStates = new List<State>();

    /// <summary>
    /// All the states that are currently part of this StateController
    /// </summary>
    public ReadOnlyCollection<State> AllowedStates { get { return allowedStates.AsReadOnly(); } }

    /// <summary>
    /// The type of state controller being used by a State Machine
    /// </summary>
    public Type ControllerType { get; protected set; }

    /// <summary>
    /// Used by the editor to add new states to the list.
    /// </summary>
    /// <param name="state">The state being added to the list.</param>
    public void AddState(State state)
    {
#if UNITY_EDITOR
        allowedStates.Add(state);
#endif
    }

    /// <summary>
    /// Used by the editor to remove states from the list.
    /// </summary>
    /// <param name="elementAt">The index of the state being removed.</param>
    public void RemoveState(int elementAt)
    {
#if UNITY_EDITOR
        allowedStates.RemoveAt(elementAt);
#endif
    }

    /// <summary>
    /// Used by the editor to remove all states from the list.
    /// </summary>
    public void ClearStates()
    {
#if UNITY_EDITOR
        allowedStates.Clear();
#endif
    }

    /// <summary>
    /// Used to set the Controller type for use by the state machine operators.
    /// </summary>
    public abstract void SetControllerOperatorType();

    /// <summary>
    /// Used by StateMachine to search for attached prebuilt states.
    /// </summary>
    public abstract System.Type TargetStates();
}
