/*
 * A chicken that walks toward four fixed points in turn and changes target every five seconds,
 * whether or not it arrived. It dies with a sound when hit by a player projectile, a follower or a
 * strike spell.
 */
using System.Collections.Generic;
using UnityEngine;

public class ChickenMovement : MonoBehaviour
{
    private int targetIndex;
    private float speed = 1;
    private readonly float time = 5;
    private float timer;
    /// <summary>
    /// Order is left, right, bottom, top; index 0 is the first target.
    /// </summary>
    private List<Vector2> position = new List<Vector2>();
    public AudioClip[] clips;
    [SerializeField] private Animator anim;
    private AudioListener listener;
    private SpriteRenderer spriteRenderer;
    private bool isEnemyDead;

    private void Start()
    {
        spriteRenderer = GetComponent<SpriteRenderer>();
        listener = GetComponent<AudioListener>();
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        timer = time;
        position.Add(new Vector2(-18, 0));
        position.Add(new Vector2(18, 0));
        position.Add(new Vector2(0, -16));
        position.Add(new Vector2(0, 16));
    }

    private void Update()
    {
        var target = position[targetIndex];

        anim.SetFloat("Speed", 2f);

        // Targets with an x of zero, top and bottom, count as left-facing.
        if(target.x > 0)
        {
            spriteRenderer.flipX = true;
        }
        else
        {
            transform.localRotation = Quaternion.Euler(0, 0, 0);
            spriteRenderer.flipX = false;
        }

        // At one unit per second it covers at most five units per target, far short of points 18
        // units from the centre.
        transform.Translate((target - (Vector2)transform.position).normalized * speed * Time.deltaTime);

        timer -= Time.deltaTime;
        if (timer <= 0)
        {
            timer = time;
            targetIndex += 1;
            if (targetIndex >= position.Count)
            {
                targetIndex = 0;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D other)
    {
        if (other.GetComponent<PlayerProjectile>() || other.GetComponent<PlayerFollower>() || other.GetComponent<StrikeSpellObject>())
        {
            // Followers and projectiles are destroyed with the chicken; strike spell objects are
            // left.
            if (other.GetComponent<PlayerFollower>() || other.GetComponent<PlayerProjectile>())
            {
                Destroy(other.gameObject);
            }
            // This sets the global listener volume, not just the volume of this clip.
            AudioListener.volume = 3;
            AudioSource.PlayClipAtPoint(clips[0], gameObject.transform.position);
            Destroy(gameObject);
        }
    }
}
