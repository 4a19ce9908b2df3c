/*
 * Exposes this object's camera and tracking camera, and gathers objects and light flickers ahead
 * of a heatwave. Registration only appends to the lists, so TurnDownLights acts on everything
 * added before it is called.
 */
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(Camera))]
public class CameraManager : UnitySingleton<CameraManager>
{
    private Camera cam;
    private TrackingCamera tracker;
    public Camera Cam
    {
        get { return cam; }
    }
    public TrackingCamera Tracker
    {
        get { return tracker; }
    }

    protected override void Awake()
    {
        base.Awake();
        cam = GetComponent<Camera>();
        tracker = GetComponent<TrackingCamera>();
    }

    List<GameObject> camFocus = new List<GameObject>();
    List<LightFlicker> flickers = new List<LightFlicker>();
    internal void AddLightFlickerForHeatwave(LightFlicker flicker)
    {
        flickers.Add(flicker);
    }

    internal void AddHeatwaveFocus(GameObject gameObject)
    {
        camFocus.Add(gameObject);
    }

    /// <summary>
    /// Each call adds a fresh CameraFocus to every registered object and passes the same timer
    /// value to every registered flicker.
    /// </summary>
    internal void TurnDownLights(float timer)
    {
        for (int i=0;i< camFocus.Count;i++)
        {
            camFocus[i].AddComponent<CameraFocus>();
        }
        for(int i =0;i<flickers.Count;i++)
        {
            flickers[i].HeatwaveIncoming(timer);
        }
    }
}
