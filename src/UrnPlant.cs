/*
 * Plays the urn's animation the first time anything other than the player or objects on layers 9
 * and 2 enters its trigger, then disables all its colliders so it triggers only once.
 */
using UnityEngine;

public class UrnPlant : MonoBehaviour
{
  [SerializeField]
  Animator animator;

  private void OnTriggerEnter2D(Collider2D collision)
  {
    if (!collision.gameObject.CompareTag("Player") && collision.gameObject.layer != 9 && collision.gameObject.layer != 2)
    {
      animator.enabled = true;
      foreach(Collider2D c in GetComponents<Collider2D>())
      {
        c.enabled = false;
      }
    }
  }
}
