/*
 * Hides this sprite when a collider tagged Untagable enters its trigger.
 */
using UnityEngine;

public class WinterFlameGraphicHelper : MonoBehaviour
{
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.CompareTag("Untagable"))
        {
            GetComponent<SpriteRenderer>().enabled = false;
        }
    }
}
