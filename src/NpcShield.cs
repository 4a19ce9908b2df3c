/*
 * Plays a shield pose: a player projectile entering the trigger sets the Target animator flag and
 * a two-second timer, and Update clears the flag once the timer runs out.
 */
using UnityEngine;

public class NpcShield : MonoBehaviour
{
    [SerializeField]
    private Animator anim;
    float defenceTimer;
    // Update is called once per frame
    void Update()
    {
        if (defenceTimer < 0)
        {
            anim.SetBool("Target", false);
        }
        // The timer keeps falling below zero, so the flag is cleared again every frame until the
        // next hit.
        defenceTimer -= Time.deltaTime;
    }

    private void OnTriggerEnter2D(Collider2D collider2D)
    {
        if (collider2D.isTrigger && collider2D.gameObject.GetComponent<PlayerProjectile>())
        {
            anim.SetBool("Target", true);
            defenceTimer = 2;
        }
    }
}
