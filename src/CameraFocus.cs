/*
 * Registers as a camera focus with the CameraManager tracker while enabled and unregisters on
 * disable or destroy, skipping removal during shutdown. It can also destroy itself after a
 * countdown and drift toward the origin.
 */
using UnityEngine;

public class CameraFocus : MonoBehaviour
{
    internal bool Ismoving;
    [SerializeField]
    internal float waitForDestroy = -1f;
    private void OnEnable()
    {
        UnitySingleton<CameraManager>.Instance.Tracker.AddFocus(this);
    }

    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            // Remove
            UnitySingleton<CameraManager>.Instance.Tracker.RemoveFocus(this);
        }
    }

    private void OnDisable()
    {
        if (!Singleton.IsApplicationClosing)
        {
            // Remove
            UnitySingleton<CameraManager>.Instance.Tracker.RemoveFocus(this);
        }
    }

    private void Update()
    {

        // A negative waitForDestroy, such as the default -1, turns the countdown off, and 0.5
        // destroys the object after about half a second.
        if (waitForDestroy >= 0f)
        {
            waitForDestroy -= Time.deltaTime;
            if (waitForDestroy <= 0f) Destroy(this.gameObject);
        }

        if (Ismoving)
        {
            // Using Time.deltaTime as the step moves the object one world unit per second toward
            // (0,0).
            transform.position = Vector2.MoveTowards(transform.position, new Vector2(0,0), Time.deltaTime);
        }
    }
}
