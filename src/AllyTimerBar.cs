/*
 * Shrinks a UI bar to show how much of an ally's alive time is left, easing its width toward
 * AliveTimer divided by the starting timer. Init must run before the first Update, since Update
 * reads the ally.
 */
using UnityEngine;

public class AllyTimerBar : MonoBehaviour
{
    [SerializeField] private RectTransform timerBar;
    private Ally ally;
    private float tracker;
    private float fullTimer;
    private float fullBarWidth;
    private float currentBarWidth;


    private void Awake()
    {
        fullBarWidth = timerBar.sizeDelta.x;
        currentBarWidth = fullBarWidth;
    }


    public void Init(Ally ally)
    {
        tracker = 0;
        this.ally = ally;
        fullTimer = ally.AliveTimer;
    }

    private void Update()
    {
        // If AliveTimer rises above the starting value, it becomes the new full value once;
        // tracker then stays non-zero until Init resets it.
        if (fullTimer < ally.AliveTimer && tracker == 0)
        {
            fullTimer = ally.AliveTimer;
            tracker = fullTimer;
        }

        currentBarWidth = Mathf.Max(0, Mathf.Lerp(currentBarWidth, (ally.AliveTimer / fullTimer * fullBarWidth), Time.deltaTime * 10f));
        timerBar.sizeDelta = new Vector2(currentBarWidth, timerBar.sizeDelta.y);
    }
}
