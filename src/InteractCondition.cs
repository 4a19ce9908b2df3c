using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// Condition put on an interactable that checks to see something special has been met to change interact mode. For example Chest having {@link InteractPickUp} and a Influence object with this component to
/// only allow the chest to be opened when this condition is met.
/// </summary>
public class InteractCondition : MonoBehaviour
{
    /// <summary>
    /// the interactable that needs a condition set upon
    /// </summary>
    [SerializeField]
    private Interactable interactable;

    /// <summary>
    /// if any listeners are attached they can be callback to trigger when this conidtion is met
    /// </summary>
    [SerializeField]
    private UnityEvent onConditionMet;

    /// <summary>
    /// waiting time to open up player movement
    /// </summary>
    [SerializeField]
    private float waitingTime;

    /// <summary>
    /// Checks to see if gameobject is named correctly and located under the Ignore Raycast layer
    /// </summary>
    private void Awake()
    {
        // The name and layer rules are only reported as errors; the component keeps working
        // regardless.
        if (gameObject.name != "Influence")
        {
            Debug.LogError(gameObject.name + " needs to change name to Influence");
        }

        if (gameObject.layer != LayerMask.NameToLayer("Ignore Raycast"))
        {
            Debug.LogError(gameObject.name + " needs to change its layer it is located under " + gameObject.transform.parent.gameObject.name);
        }
    }

    /// <summary>
    /// checks for collision with a player and sets the condition as met then sets player as immoblie for waitingTime.
    /// If waitingTime is reached then InteractPickUp is able to happen
    /// </summary>
    /// <param name="collision">trigger collider 2D object inclusing player</param>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        // Only the player's non-trigger collider counts, so the player's own trigger colliders do
        // not fire this twice.
        if (!collision.isTrigger && collision.gameObject.tag == "Player")
        {
            GameManager.Player.ImmobileTimer = waitingTime;

            // Configured listeners replace the default behaviour: when any are set, the
            // interactable's condition flag is not set here.
            if (onConditionMet.GetPersistentEventCount() > 0)
            {
                onConditionMet.Invoke();
            }
            else
            {
                interactable.InteractConditionMet = true;
            }
        }
    }

    /// <summary>
    /// checks for leaving the trigger and sets condition to unmet
    /// </summary>
    /// <param name="collision">trigger collider 2D object inclusing player</param>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (!collision.isTrigger && collision.gameObject.tag == "Player")
        {
            // Leaving always clears the flag, even when listeners handled the entry.
            interactable.InteractConditionMet = false;
        }
    }
}
