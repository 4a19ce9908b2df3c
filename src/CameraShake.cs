using System.Collections;
using UnityEngine;

/// <summary>
/// Shakes the game camera by a random offset each frame, unless camera shake is turned off in the
/// settings.
/// </summary>
public static class CameraShake
{
    public static void Shake(float duration, float amount)
    {
        var manager = UnitySingleton<CameraManager>.Instance;
        if (manager == null || !UnitySingleton<GameManager>.Instance.ShakeCam)
        {
            return;
        }
        manager.StartCoroutine(ShakeRoutine(manager.transform, duration, amount));
    }

    /// <summary>
    /// The offset is taken back before the next one only if nothing else moved the camera in
    /// between, so tracking is never undone.
    /// </summary>
    private static IEnumerator ShakeRoutine(Transform cam, float duration, float amount)
    {
        Vector3 offset = Vector3.zero;
        Vector3 shaken = cam.position;
        while (duration > 0)
        {
            if (cam.position == shaken)
            {
                cam.position -= offset;
            }
            offset = Random.insideUnitCircle * amount;
            cam.position += offset;
            shaken = cam.position;
            duration -= Time.deltaTime;
            yield return null;
        }
        if (cam.position == shaken)
        {
            cam.position -= offset;
        }
    }
}
