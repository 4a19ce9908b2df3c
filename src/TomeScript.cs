/*
 * Plays the open animation when a player's non-trigger collider enters this trigger and the close
 * animation when it leaves; trigger colliders on the player are ignored.
 */
using UnityEngine;

public class TomeScript : MonoBehaviour
{
    [SerializeField] private Animator anim;

    public void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Player>())
        {
            if (!collision.isTrigger)
                anim.Play("FlatBookOpen");
        }
    }

    public void OnTriggerExit2D(Collider2D col)
    {
        if (col.GetComponent<Player>())
        {
            if (!col.isTrigger)
                anim.Play("FlatBookClose");
        }
    }
}
