/*
 * Lets the player open a dialogue either by clicking or by pressing Interact while the indicator
 * is showing. While interactConditionMet is true, Update shows the Indicator and opens the
 * Dialogue on an Interact press that is not a left-click. The mouse handlers swap the cursor,
 * block casting while hovered and show the indicator for non-gamepad input. Distance, Dialogue and
 * Indicator are not set in this class, and OnDestroy removes this object from the indicator's
 * master.
 */
using System;
using UnityEngine;

public class Interactable : MonoBehaviour
{
    internal float Distance;
    internal Action OnNotActive;
    [SerializeField] private BoxCollider2D collider;
    internal InteractDialogue Dialogue;
    internal InteractIndicator Indicator;
    private bool active;
    [SerializeField]
    [Tooltip("Set to true if no condition needed otherwise don't touch")]
    private bool interactConditionMet;
    internal Action OnNotConditionMet;

    /// <summary>
    /// OnNotActive fires on every assignment of false, even when the value is already false.
    /// </summary>
    public bool Active
    {
        get => active;
        set
        {
            if (!value && OnNotActive != null)
                OnNotActive();
            active = value;
        }
    }

    /// <summary>
    /// OnNotConditionMet fires only when the value changes from true to false.
    /// </summary>
    public bool InteractConditionMet
    {
        get => interactConditionMet;
        set
        {
            if (!value && interactConditionMet&& OnNotConditionMet!=null)
                OnNotConditionMet();
            interactConditionMet = value;
        }
    }

    private void Start()
    {
        collider.enabled = true;
    }

    private void Update()
    {
        if (!GameManager.Instance.Paused && interactConditionMet)
        {
            if (Indicator && !Indicator.Open)
            {
                Indicator.Indicate();
            }

            // Frames with a left-click press are ignored here, so clicks open the dialogue only
            // through OnMouseDown.
            if (Input.GetMouseButtonDown(0)==false && Indicator && Indicator.Open && Dialogue && !Dialogue.Open && PlayerActions.Instance.InputDown(ControlActions.Interact, PlayerActions.Instance.CurrentPriority, true, 0.01f))
            {
                Dialogue.enabled = true;
            }
        }
    }

    private void OnMouseDown()
    {
        // Clicks are ignored while NPC text is on screen, while a scene change is underway, or
        // when input came from a gamepad.
        if (enabled && !GameManager.Instance.Paused && !GameManager.Instance.ChangingScene && Indicator != null &&
            !Indicator.Master.NPCTextImage.gameObject.activeSelf && Dialogue && !Dialogue.Open && interactConditionMet && !PlayerActions.Instance.InputCameFromGamePad)
        {
            if (Indicator && Indicator.Open)
            {
                Indicator.StopIndicating();
            }

            Dialogue.enabled = true;
        }
    }
    
    private void OnMouseEnter()
    {
        if (enabled && !GameManager.Instance.ChangingScene && !GameManager.Instance.Paused)
        {
            if (interactConditionMet)
            {
                // Casting is blocked on hover only when the condition is met, but OnMouseExit
                // re-enables it in every case.
                GameManager.Player.canCast = false;
            }

            if (Indicator != null && !Indicator.Open && interactConditionMet && !PlayerActions.Instance.InputCameFromGamePad&& UIManager.Instance.EnabledDialouge)
            {
                if (!Dialogue || !Dialogue.Open)
                {
                    GameManager.Cursor.SetCursor(CursorStyle.Interactable);
                    Indicator.Indicate();
                }
            }
        }
    }

    private void OnMouseOver()
    {
        if (enabled && !GameManager.Instance.ChangingScene && !GameManager.Instance.Paused)
        {
            // Unlike OnMouseEnter, the cursor is set on every hover frame, whatever the condition
            // flag.
            GameManager.Cursor.SetCursor(CursorStyle.Interactable);
            if (Indicator != null && !Indicator.Open && interactConditionMet && !PlayerActions.Instance.InputCameFromGamePad&& UIManager.Instance.EnabledDialouge)
            {
                if (!Dialogue || !Dialogue.Open)
                {
                    Indicator.Indicate();
                }
            }
        }
    }

    private void OnMouseExit()
    {
        if (enabled)
        {
            GameManager.Player.canCast = true;
            GameManager.Cursor.SetCursor(CursorStyle.Normal);
        }
    }

    private void OnDisable()
    {
        if (!Singleton.IsApplicationClosing)
        {
            if (Indicator && Indicator.Open)
                Indicator.StopIndicating();
        }
    }

    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            if (Indicator != null)
            {
                // Removes this object from the indicator master's list so that list does not keep
                // a destroyed entry.
                Indicator.Master.RemoveInteract(this);
            }
        }
    }
    public void ActivateDialogue()
    {
        if (Dialogue && !Dialogue.Open)
        {
            if (Indicator && Indicator.Open)
            {
                Indicator.StopIndicating();
            }
            // Unlike the click and Update paths, this also puts the player into the PlayerImmobile
            // state before opening the dialogue.
            GameManager.Player.MachineInstance.ChangeState(PlayerImmobile.Instance,GameManager.Player);
            Dialogue.enabled = true;
        }
    }
}
