/*
 * Gives a yes/no prompt gamepad control. While enabled it owns the input priority, maps Interact
 * to the yes button and MenuReturn to the no button, and shows the A and B hint images only for
 * gamepad input. ReadingControllerInput then toggles the component and the hints as the input
 * source changes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class YesNoUI : MonoBehaviour
{
    [SerializeField] private Image aForYes;
    [SerializeField] private Image bForNo;


    [SerializeField] internal Button yesScene;
    [SerializeField] internal Button noScene;
    /// <summary>
    /// Cached in Awake so OnEnable can claim priority with it and Update can query input under it.
    /// </summary>
    [NonSerialized] private int instanceID;

    private void Awake()
    {
        instanceID = GetInstanceID();
    }

    private void OnEnable()
    {
        // Saves the previous priority owner in OldPriority, and OnDisable restores it from there.
        PlayerActions.Instance.OldPriority = PlayerActions.Instance.CurrentPriority;
        PlayerActions.Instance.CurrentPriority = instanceID;
        PlayerActions.Instance.ReadingControllerInput += InputCameFromController;
        if (aForYes != null)
        {
            if (PlayerActions.Instance.InputCameFromGamePad)
            {
                aForYes.gameObject.SetActive(true);
                bForNo.gameObject.SetActive(true);
            }
            else
            {
                aForYes.gameObject.SetActive(false);
                bForNo.gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Start runs after the first OnEnable, so a prompt opened with mouse input claims priority
    /// first, then turns off and restores it.
    /// </summary>
    private void Start()
    {
        if (!PlayerActions.Instance.InputCameFromGamePad)
            enabled = false;
    }

    private void OnDisable()
    {
        PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority;
    }

    private void OnDestroy()
    {
        PlayerActions.Instance.ReadingControllerInput -= InputCameFromController;
    }

    private void InputCameFromController(bool obj)
    {
        // Unity's overloaded == reports a destroyed component as null, so a call after destruction
        // just unsubscribes.
        if (this==null)
        {
            PlayerActions.Instance.ReadingControllerInput -= InputCameFromController;
            return;
        }
            
        enabled = obj;
        if (aForYes != null)
        {
            if (obj)
            {
                aForYes.gameObject.SetActive(true);
                bForNo.gameObject.SetActive(true);
            }
            else
            {
                aForYes.gameObject.SetActive(false);
                bForNo.gameObject.SetActive(false);
            }
        }
    }

    private void Update()
    {
        // Checks the buttons' enabled flag, not interactable. Interact takes precedence, so
        // MenuReturn is tested only on frames without an Interact press.
        if (PlayerActions.Instance.InputDown(ControlActions.Interact, instanceID, true, 0.01f) && yesScene.enabled)
        {
            yesScene.onClick.Invoke();
        }
        else
        {
            if (PlayerActions.Instance.InputDown(ControlActions.MenuReturn, instanceID, true, 0.01f) && noScene.enabled)
            {
                noScene.onClick.Invoke();
            }
        }
    }
}
