/*
 * Keeps a description label pinned in screen space at a fixed world offset from a target
 * transform, following it every frame. It also restarts the fader with Timer 1.5 whenever the
 * label is enabled.
 */
using UnityEngine;
using UnityEngine.UI;

public class ItemTextControl : MonoBehaviour
{
    [SerializeField] private SetUITextThroughLocalization textDesc;
    [SerializeField] private Image img;
    [SerializeField] private FadeIn fader;
    private float offset;
    private Transform target;

    private void OnEnable()
    {
        if (fader != null)
        {
            fader.Timer = 1.5f;
            fader.enabled = true;
        }
    }

    /// <summary>
    /// Init must run before the first Update, which reads target. The -0.11 X shift and the Y
    /// offset are world units, converted through the camera's WorldToScreenPoint.
    /// </summary>
    public void Init(Transform target, TextMarker description, float offset)
    {
        textDesc.ChangeMark(description);

        Vector2 pos = UnitySingleton<CameraManager>.Instance.Cam.WorldToScreenPoint(target.position+new Vector3(-0.11f,offset,0));

        transform.position = pos;
        this.offset = offset;
        this.target = target;
    }

    private void Update()
    {
        Vector2 pos = UnitySingleton<CameraManager>.Instance.Cam.WorldToScreenPoint(target.position+new Vector3(-0.11f,offset,0));

        transform.position = pos;
    }
}
