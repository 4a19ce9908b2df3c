/*
 * Raises a configurable UnityEvent when the object is destroyed, except while the application is
 * closing.
 */
using UnityEngine;
using UnityEngine.Events;

public class OndestroyWork : MonoBehaviour
{
    [SerializeField]
    private UnityEvent onDestroy;
    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            onDestroy.Invoke();
        }
    }
}
