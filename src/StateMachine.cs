using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine;

/// <summary>
/// Chooses the behaviours of every MachineOperator of type T. One machine is registered for each
/// MachineMarker and is shared by all operators that use that marker.
/// </summary>
/// <typeparam name="T">Type of Machine Operator</typeparam>
public abstract class StateMachine<T> : MonoBehaviour where T : MachineOperator<T>
{
    protected static List<StateMachine<T>> instances = new List<StateMachine<T>>();

    public static ReadOnlyCollection<StateMachine<T>> Instances { get { return instances.AsReadOnly(); } }

    public MachineMarker Mark { get; protected set; }

    protected StateControllerGeneric<T> specifiedController;

    private List<StateGeneric<T>> allowedStates = new List<StateGeneric<T>>();

    private List<IAdditiveState<T>> additiveStates = new List<IAdditiveState<T>>();

    /// <summary>
    /// The controller's states that are not additive, with those that RequireState names.
    /// </summary>
    public ReadOnlyCollection<StateGeneric<T>> AllowedStates { get { return allowedStates.AsReadOnly(); } }

    /// <summary>
    /// The controller's states that can run beside the active state.
    /// </summary>
    public ReadOnlyCollection<IAdditiveState<T>> AdditiveStates { get { return additiveStates.AsReadOnly(); } }

    private bool prepared;

    private Dictionary<T, Action<T>> executeAdditive = new Dictionary<T, Action<T>>();

    private Dictionary<T, Action<T, IAdditiveState<T>, bool>> changeAdditive = new Dictionary<T, Action<T, IAdditiveState<T>, bool>>();

    /// <summary>
    /// Prepares the controller's states once, setting each state's static Instance. A state named by
    /// a RequireState attribute (on the controller or a state) that the controller lacks is created,
    /// as the engine adds a component named by RequireComponent.
    /// </summary>
    public void Init()
    {
        if (prepared)
            return;
        prepared = true;
        specifiedController.SetControllerOperatorType();
        List<State> states = specifiedController.AllowedStates.ToList();
        states.ForEach(Prepare);
        List<Type> required = states.Select(s => s.GetType()).Prepend(specifiedController.GetType())
            .SelectMany(t => t.GetCustomAttributes(typeof(RequireStateAttribute), true).Cast<RequireStateAttribute>())
            .SelectMany(a => a.RequiredTypes).Distinct().ToList();
        foreach (Type type in required)
        {
            if (!states.Any(s => type.IsInstanceOfType(s) || s.StateType == type))
            {
                State state = (State)ScriptableObject.CreateInstance(type);
                Prepare(state);
                states.Add(state);
            }
        }
        foreach (State state in states)
        {
            if (state is IAdditiveState<T> additive)
                additiveStates.Add(additive);
            else
                allowedStates.Add((StateGeneric<T>)state);
        }
    }

    private void Prepare(State state)
    {
        state.SetStateType();
        state.SetStateName();
        state.SetOperatorType();
        state.SetStateInstance();
    }

    /// <summary>
    /// Keeps the operator's additive-state callbacks; the returned callback forgets them.
    /// </summary>
    public Action<T> OperatorSetup(T user, Action<T> executeAdditive, Action<T, IAdditiveState<T>, bool> changeAdditive)
    {
        this.executeAdditive[user] = executeAdditive;
        this.changeAdditive[user] = changeAdditive;
        return u => { this.executeAdditive.Remove(u); this.changeAdditive.Remove(u); };
    }

    /// <summary>
    /// Exits the active state and enters the given one, unless the active state is not ready to exit.
    /// ActiveState is set before Enter, so a state may change state again from its Enter.
    /// </summary>
    /// <returns>Whether the state was changed.</returns>
    public bool ChangeState(StateGeneric<T> state, T user)
    {
        if (state == null || (user.ActiveState != null && !user.ActiveState.IsReadyToExit(user, state)))
            return false;
        if (user.ActiveState != null)
            user.ActiveState.Exit(user);
        user.ActiveState = state;
        state.Enter(user);
        return true;
    }

    /// <summary>
    /// Changes to the allowed state whose StateType is S, which may be a state registered under S.
    /// </summary>
    public bool ChangeState<S>(T user) where S : StateGeneric<T>
    {
        return ChangeState(allowedStates.Find(s => s.StateType == typeof(S)), user);
    }

    public void ActivateAdditiveState(T user, IAdditiveState<T> state)
    {
        changeAdditive[user](user, state, true);
    }

    /// <summary>
    /// Activates the additive state whose StateType is S; the operator ignores it when there is none.
    /// </summary>
    public void ActivateAdditiveState<S>(T user) where S : IAdditiveState<T>
    {
        ActivateAdditiveState(user, AdditiveStateOfType<S>());
    }

    public void DeactivateAdditiveState(T user, IAdditiveState<T> state)
    {
        changeAdditive[user](user, state, false);
    }

    public void DeactivateAdditiveState<S>(T user) where S : IAdditiveState<T>
    {
        DeactivateAdditiveState(user, AdditiveStateOfType<S>());
    }

    private IAdditiveState<T> AdditiveStateOfType<S>() where S : IAdditiveState<T>
    {
        return additiveStates.Find(s => ((State)s).StateType == typeof(S));
    }

    /// <summary>
    /// Runs the operator's active state, then its active additive states.
    /// </summary>
    public void ExecuteActiveStates(T user)
    {
        if (user.ActiveState != null)
            user.ActiveState.Execute(user);
        executeAdditive[user](user);
    }

    /// <summary>
    /// The first allowed state that is an S (a subclass counts).
    /// </summary>
    public S FindStateOfType<S>() where S : StateGeneric<T>
    {
        return allowedStates.OfType<S>().FirstOrDefault();
    }

    private void OnDestroy()
    {
        instances.Remove(this);
    }
}
