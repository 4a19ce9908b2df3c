/*
 * Each time the object is enabled, hides its sprite and turns off whichever of the two optional
 * colliders are assigned, then turns them back on after timer seconds.
 */
using UnityEngine;

public class DisableCollider : MonoBehaviour
{
    [SerializeField]
    private float timer;
    [SerializeField]
    private SpriteRenderer spriter;
    [SerializeField]
    private CircleCollider2D collider;
    [SerializeField]
    private CapsuleCollider2D col2;
    private float time;

    private void OnEnable()
    {
        if(collider != null)
        {
            collider.enabled = false;
        }
        if(col2 != null)
        {
            col2.enabled = false;
        }
        
        // spriter has no null check, so it must be assigned.
        spriter.enabled = false;
        time = timer;
    }
    private void Update()
    {
        time -= Time.deltaTime;
        // After the countdown runs out, this re-enables the colliders and sprite on every frame.
        if(time <= 0)
        {
            if(collider != null)
            {
                collider.enabled = true;
            }
            if(col2 != null)
            {
                col2.enabled = true;
            }
            
            spriter.enabled = true;
        }
    }
}
