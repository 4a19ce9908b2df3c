/*
 * Slides a RectTransform between its authored anchored position (in) and that position plus
 * offsetWhenOut (out). Update eases it with unscaled time, so it still moves while the game is
 * paused. Awake records the in position and disables the UIAgent, and Start snaps the panel out.
 * SlideIn enables the agent and hides the player's spell bar; SlideOut does the reverse, and each
 * fires its event.
 */
using UnityEngine;
using UnityEngine.Events;

public class UISlide : MonoBehaviour
{
    [SerializeField]
    private float slideSpeed = 5f;
    [SerializeField]
    private Vector2 offsetWhenOut;
    [SerializeField]
    private bool slideInOnStart = false;
    [SerializeField]
    private UnityEvent onSlideOut;
    [SerializeField]
    private UnityEvent onSlideIn;

    private RectTransform rt;
    private UIAgent agent;
    private Vector2 startPos;
    private Vector2 targetPos;

    public void SlideIn()
    {
        targetPos = startPos;
        agent.enabled = true;

        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 0f;

        onSlideIn.Invoke();
        
    }

    public void SlideOut()
    {
        targetPos = startPos + offsetWhenOut;
        agent.enabled = false;
        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;

        onSlideOut.Invoke();
    }

    void Awake()
    {
        agent = GetComponent<UIAgent>();
        agent.enabled = false;
        rt = (RectTransform) transform;
        // Read before Start moves the panel, so this is the in position.
        startPos = rt.anchoredPosition;
    }

    /// <summary>
    /// With slideInOnStart, the first activation runs SlideIn here and again in Start, after Start
    /// has snapped the panel out, so it slides in from outside. Later re-enables only run this one.
    /// </summary>
    void OnEnable()
    {
        if (slideInOnStart)
        {
            SlideIn();
        }

        
    }

    void Start()
    {
        targetPos = startPos + offsetWhenOut;
        rt.anchoredPosition =  targetPos;

        if (slideInOnStart)
        {
            SlideIn();
        }
    }
    void Update()
    {
        if(rt.anchoredPosition != targetPos)
        {
            // Each frame covers the fraction unscaledDeltaTime × slideSpeed of the remaining gap,
            // about 8% at 60 fps with speed 5. A frame longer than 1/slideSpeed seconds makes Lerp
            // clamp and snap.
            rt.anchoredPosition = Vector2.Lerp(rt.anchoredPosition, targetPos, Time.unscaledDeltaTime * slideSpeed);

            // Easing never quite reaches the target, so the panel snaps once close enough and the
            // loop stops.
            if(Mathf.Approximately(rt.anchoredPosition.x, targetPos.x) && Mathf.Approximately(rt.anchoredPosition.y, targetPos.y))
            {
                rt.anchoredPosition = targetPos;
            }
        }
    }
}
