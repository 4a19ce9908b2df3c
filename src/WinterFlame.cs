/*
 * Plays a three-stage flame spread each time the object is enabled. First this flame shows. Then
 * the next flames switch on and the shared box collider grows. Then the last flames switch on and
 * the collider grows again. Two countdowns drive the stages, and a third hides the last flames.
 */
using System.Collections.Generic;
using UnityEngine;

public class WinterFlame : MonoBehaviour
{
    [SerializeField]
    private BoxCollider2D collider2D;

    [SerializeField]
    private List<GameObject> nextWinterFlames;

    [SerializeField]
    private List<GameObject> lastWinterFlames;

    Animator anim;

    float timer, nextTimer, lastTimer;
    private void OnEnable()
    {
        anim = GetComponent<Animator>();
        gameObject.GetComponent<SpriteRenderer>().enabled = true;
        // The timers reset on every enable, so the sequence replays from the start.
        timer = 0.8f;
        nextTimer = 0.8f;
        lastTimer = 1.5f;
        collider2D.size = new Vector2(0.926332f, 1.87509f);
        collider2D.offset = new Vector2(-0.02219367f, -0.08780026f);
        foreach (var nextWinterFlame in nextWinterFlames)
        {
            nextWinterFlame.SetActive(false);
            nextWinterFlame.GetComponent<SpriteRenderer>().enabled = false;
        }
    }
    private void Update()
    {
        timer -= Time.deltaTime;
        lastTimer -= Time.deltaTime;
        // The timer starts at 0.8, so this stage begins 0.3 seconds after enable and repeats every
        // frame after that; nextTimer only counts down from that point.
        if (timer < 0.5f)
        {
            foreach (var nextWinterFlame in nextWinterFlames)
            {
                nextWinterFlame.SetActive(true);
                nextWinterFlame.GetComponent<SpriteRenderer>().enabled = true;
                collider2D.size = new Vector2(3.03591f, 4.138031f);
                collider2D.offset = new Vector2(-0.01890206f, 0.05052519f);
            }
            nextTimer -= Time.deltaTime;
        }

        if (timer <= 0)
        {
            gameObject.GetComponent<SpriteRenderer>().enabled = false;

        }

        // nextTimer drops below 0.5 about 0.6 seconds after enable. This block runs after the
        // stage-two block, so its larger collider size wins once both apply.
        if (nextTimer < 0.5f)
        {
            collider2D.size = new Vector2(4.876065f, 5.53636f);
            collider2D.offset = new Vector2(-0.04438329f, -0.2764118f);
            foreach (var lastWinterFlame in lastWinterFlames)
            {
                lastWinterFlame.SetActive(true);
            }
            
        }

        if (nextTimer <= 0)
        {
            foreach (var nextWinterFlame in nextWinterFlames)
            {
                nextWinterFlame.GetComponent<SpriteRenderer>().enabled = false;
            }

            // lastTimer counts from 1.5 at enable, and nextTimer reaches zero at about 1.1
            // seconds, so the last flames switch off at 1.5 seconds.
            if (lastTimer <= 0)
            {
                foreach (var lastWinterFlame in lastWinterFlames)
                {
                    lastWinterFlame.SetActive(false);
                }
            }
        }
    }

}
