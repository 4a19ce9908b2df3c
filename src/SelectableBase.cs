/*
 * Base for menu entries that add themselves to a SelectableContainer while enabled and remove
 * themselves when disabled, with each subclass defining Invoke.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class SelectableBase : MonoBehaviour {

    [SerializeField] internal int Priority = 0;
    [SerializeField] protected SelectableContainer container;

    [SerializeField] internal Selectable Selectable;

    internal int ListIndex;
    internal Vector2Int PosInMenuGrid;
    
    public abstract void Invoke();

    private void OnEnable() {
        container.Add(this);
    }

    private void OnDisable() {
        container.Remove(this);
    }
}
