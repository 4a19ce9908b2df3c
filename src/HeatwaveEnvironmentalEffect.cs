/*
 * On enable, passes the attached FadeOut's Timer to the camera manager's TurnDownLights.
 */
using UnityEngine;

public class HeatwaveEnvironmentalEffect : MonoBehaviour
{
    private void OnEnable()
    {
        UnitySingleton<CameraManager>.Instance.TurnDownLights(GetComponent<FadeOut>().Timer);
    }
}
