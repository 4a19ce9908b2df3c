using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

/// <summary>
/// Stores a read-only version of State and StateController lists for editor use and the ability to save and share lists across Operators.
/// </summary>
[CreateAssetMenu(fileName = "StateFrameworkObserver", menuName = "Observer", order = 1)]
public class StateFrameworkObserver : ScriptableObject
{
    /// <summary>
    /// Exposed only as read-only wrappers, so edits go through the Add and Remove methods below.
    /// </summary>
    [SerializeField]
    private List<State> states;

    /// <summary>
    /// List of Prebuilt States
    /// </summary>
    public ReadOnlyCollection<State> States { get { return states.AsReadOnly(); } }

    [SerializeField]
    private List<StateController> stateControllers;

    /// <summary>
    /// List of prebuilt state-controllers
    /// </summary>
    public ReadOnlyCollection<StateController> StateControllers { get { return stateControllers.AsReadOnly(); } }

    /// <summary>
    /// Adds without checking for duplicates or null.
    /// </summary>
    public void AddState(State stateToAdd) { states.Add(stateToAdd); }

    public void AddStateController(StateController stateController) { stateControllers.Add(stateController); }

    /// <summary>
    /// The index must be in range, or List.RemoveAt throws ArgumentOutOfRangeException.
    /// </summary>
    public void RemoveControllerAt(int index) { stateControllers.RemoveAt(index); }

    public void RemoveStateAt(int index) { states.RemoveAt(index); }
}
