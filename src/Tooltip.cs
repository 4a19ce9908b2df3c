/*
 * The base for tooltips. Each starts invisible and fades in over about a tenth of a second of
 * unscaled time. When it starts, it destroys every other Tooltip so only one stays on screen, and
 * it destroys itself once its owner is gone.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public abstract class Tooltip : MonoBehaviour {

    protected GameObject owner;

    private CanvasGroup canvasGroup;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
    }

    private void Start()
    {
        Tooltip[] tooltips = FindObjectsOfType<Tooltip>();

        foreach(Tooltip tooltip in tooltips)
        {
            if (tooltip != this)
            {
                Destroy(tooltip.gameObject);
            }
        }
    }

    private void Update()
    {
        if(canvasGroup.alpha < 1)
        {
            // Alpha rises by 10 per second. At 60 fps that is about 0.167 per frame, so it is full
            // after 6 frames, and it still fades while time is paused.
            canvasGroup.alpha = Mathf.Min(canvasGroup.alpha + Time.unscaledDeltaTime * 10, 1);
        }

        // Subclasses set owner. If it is never set, the tooltip is destroyed on its first Update.
        if (!owner)
        {
            Destroy(gameObject);
        }

    }
}
