/*
 * Plays the flower's death animation by setting the Animator bool Death when the player's
 * non-trigger collider enters its trigger.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class EasterEggFlower : MonoBehaviour
{
    [SerializeField]
    private Animator anim = default;
    private void OnTriggerEnter2D(Collider2D collider)
    {
        if(!collider.isTrigger)
        {
            if (collider.gameObject.tag == "Player")
            {
                anim.SetBool("Death", true);
            }
        }
    }
}
