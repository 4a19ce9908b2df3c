/*
 * Lets the canvas group block UI raycasts only while the latest input did not come from a gamepad,
 * rechecking the input source every frame.
 */
using UnityEngine;

[RequireComponent(typeof(CanvasGroup))]
public class UIInteractionCursor : MonoBehaviour
{
  private CanvasGroup group;

    private void Awake()
    {
    group = GetComponent<CanvasGroup>();
    }

  private void Update()
  {
    if (PlayerActions.Instance.InputCameFromGamePad)
    {
      group.blocksRaycasts = false;
    }
    else
    {
      group.blocksRaycasts = true;
    }
  }
}
