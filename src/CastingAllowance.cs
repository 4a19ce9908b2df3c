/*
 * CanCast is true while a solid collider tagged Player overlaps this trigger. The stay callback
 * sets it again every physics step, so outside writes are overridden while the player remains.
 */
using UnityEngine;

public class CastingAllowance : MonoBehaviour
{
    public bool CanCast { get; set; }


    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !other.isTrigger)
            CanCast = true;
    }
    private void OnTriggerStay2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !other.isTrigger)
            CanCast = true;
    }
    private void OnTriggerExit2D(Collider2D other)
    {
        if (other.gameObject.tag == "Player" && !other.isTrigger)
            CanCast = false;
    }
}
