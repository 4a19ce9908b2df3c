/*
 * Registers a UI element with UIManager while it is enabled and blocks pausing during that time. A
 * click while the mouse is reported outside the element calls Stop. Stop fires the stop event and,
 * when destroy is set, destroys the object. The click handler then freezes the player's rigidbody
 * and zeroes its animation inputs and velocity.
 */
using UnityEngine;
using UnityEngine.Events;

public class UIAgent : MonoBehaviour
{
    [SerializeField]
    private bool destroy = true;
    [SerializeField]
    private bool isDialouge;
    public bool IsDialouge
    {
        get{ return isDialouge; }
    }
    [SerializeField]
    private bool enableGameManager = true;
    [SerializeField]
    private UnityEvent onStopEvent;
    public UnityEvent OnStopEvent
    {
        get{ return onStopEvent; }
    }

    /// <summary>
    /// When false, Stop does nothing: no event is fired and nothing is destroyed.
    /// </summary>
    internal bool RunStop = true;
    private bool mouseIsOut;

    void OnEnable()
    {
        UIManager.Instance.AddUIAgent(this);
        GameManager.Instance.CanPause = false;
    }
    /// <summary>
    /// Disable and destroy run the same cleanup, skipped while the application is closing; with
    /// enableGameManager false, pausing stays blocked after this agent goes away.
    /// </summary>
    void OnDisable()
    {
        if(!Singleton.IsApplicationClosing)
        {
            UIManager.Instance.RemoveUIAgent(this);
            if(enableGameManager)
            {
                GameManager.Instance.CanPause = true;
                UIManager.Instance.EscapeDelay = 0.1f;
            }
        }
    }

    private void Update()
    {
        // mouseIsOut is only set through OnMouseStatusChange, so without those calls clicks never
        // stop the agent.
        if(mouseIsOut && Input.GetMouseButtonDown(0))
        {
            Stop();
            GameManager.Player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeAll;
            GameManager.Player.Animator.SetFloat("Horizontal", 0);
            GameManager.Player.Animator.SetFloat("Vertical", 0);
            GameManager.Player.Character.Velocity = Vector2.zero;
        }
    }

    void OnDestroy()
    {
        if(!Singleton.IsApplicationClosing)
        {
            UIManager.Instance.RemoveUIAgent(this);
            if(enableGameManager)
            {
                GameManager.Instance.CanPause = true;
                UIManager.Instance.EscapeDelay = 0.1f;
            }
        }
    }

    public void Stop()
    {
        if(RunStop)
        {
            if(onStopEvent != null)
            {
                onStopEvent.Invoke();
            }
            // Unity's null check skips Destroy if the object was already destroyed, for example by
            // a stop-event handler.
            if(this && destroy)
            {
                Destroy(gameObject);
            }
        }
    }

    public void OnMouseStatusChange (bool changedTo)
    {
        mouseIsOut = changedTo;
    }

    public void RewardPanelBandade()
    {
        GameManager.Instance.RewardPanelClosed = true;
        GameManager.Player.ImmobileTimer = 0.0f;
    }
}
