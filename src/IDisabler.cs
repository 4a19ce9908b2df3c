/*
 * Disable returns the assigned behaviour to the object pool as an IPoolableUnityObject.
 */
using UnityEngine;

public class IDisabler : MonoBehaviour, IDisable
{
	[SerializeField] private MonoBehaviour poolableObject;

	public void Disable()
	{
		UnityObjectPool.Despawn(poolableObject as IPoolableUnityObject);
	}
}
