using UnityEngine;

/// <summary>
/// Set the target cam for the canvas. otherwise you don't see it.
/// </summary>
public class SetTargetCam : MonoBehaviour
{
    void Awake()
    {
        var canv = GetComponent<Canvas>();
        // A screen-space camera canvas needs a world camera to render, so it is set before the
        // mode is changed.
        canv.worldCamera = UnitySingleton<CameraManager>.Instance.Cam;
        canv.renderMode = RenderMode.ScreenSpaceCamera;
    }
}
