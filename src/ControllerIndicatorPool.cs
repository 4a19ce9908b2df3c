/*
 * Fetches the PoolableObject component, which RequireComponent guarantees exists on this object,
 * once at start.
 */
using UnityEngine;

[RequireComponent(typeof(PoolableObject))]
public class ControllerIndicatorPool : MonoBehaviour
{
    private PoolableObject poolableObject;

    private void Start()
    {
        poolableObject = GetComponent<PoolableObject>();
    }
}
