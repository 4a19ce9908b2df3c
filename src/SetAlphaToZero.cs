using UnityEngine;

/// <summary>
/// Used for hiding UI game objects because disabling them makes the fade in not work.
/// </summary>
public class SetAlphaToZero : MonoBehaviour
{
    internal static GameObject DialogueBox;

    private CanvasGroup group;

    private void Awake()
    {
        group = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// While the static dialogue box is active, this group's alpha is held at zero every frame.
    /// </summary>
    private void Update()
    {
        if (DialogueBox != null)
        {
            if (DialogueBox.activeSelf)
            {
                group.alpha = 0f;
            }
        }
    }
}
