using System;
using UnityEngine;

/// <summary>
/// The base behavior set that can be used to separate additional behaviors of a MachineOperator.
/// </summary>
public abstract class State : ScriptableObject
{
    /// <summary>
    /// The type of the state to be used by the StateFramework
    /// </summary>
    public Type StateType { get; protected set; }

    /// <summary>
    /// Name that the state will be referenced by when searching.
    /// </summary>
    public string StateName { get; protected set; }

    /// <summary>
    /// The type of State Machine Operator that will be using this state
    /// </summary>
    public Type OperatorType { get; protected set; }

    /// <summary>
    /// Whether this state can have multiple copies of the same type (not itself)
    /// </summary>
    public bool Multiple { get { return multiple; } }

    /// <summary>
    /// Sets the type of object that may be using the state when initiating it, within StateMachine.
    /// </summary>
    public abstract void SetStateType();

    /// <summary>
    /// Sets the type of object that may be using the state when initiating it, within StateMachine.
    /// </summary>
    public abstract void SetStateName();

    /// <summary>
    /// Sets the Operator Type that may be using the state when initiating it, with it's StateController.
    /// </summary>
    public abstract void SetOperatorType();

    /// <summary>
    /// Pre-initiates the current behavior into a single base-state for use during state-machine set-up.
    /// </summary>
    /// <returns>A singleton State of the current type.</returns>
    public abstract State SetStateInstance();

    /// <summary>
    /// Serialized so it can be set per asset in the inspector and read through Multiple. It
    /// concerns other copies of the same state type, not repeated use of this asset.
    /// </summary>
    [SerializeField]
    [Tooltip("Whether this state can have multiple copies of the same type (not itself)")]
    private bool multiple;
}
