/*
 * Drops a projectile straight down onto a strike's position. Init places it distance units above
 * that position, and Update moves it down fast enough to cover that distance in fireDelay seconds.
 * On arrival it swaps the strike effect for the finished hierarchy and shakes the camera.
 */
using UnityEngine;

public class StrikeEffectProj : StrikeBehaviour
{
    [SerializeField] private GameObject strikeDoneHierarchy;

    [SerializeField] private float spriteMidPixels;
    float speed;
    float distance;
    StrikeSpellObject owner;
    StrikeEffect effect;
    float fireDelay;

    public override void Init(float fireDelay, float distance, Vector2 otherPos, StrikeSpellObject owner, StrikeEffect effect)
    {
        this.distance = distance;
        this.owner = owner;
        this.effect = effect;
        this.fireDelay = fireDelay;
        // For example, distance 3 and fireDelay 0.5 give 6 units per second.
        speed = distance / fireDelay;
        
        gameObject.transform.localPosition = new Vector2(0, otherPos.y + distance + spriteMidPixels / 16);
    }
    private void Start()
    {
        if (GetComponent<Animator>())
        {
            // A fireDelay of 0.6 divides by 0.2, so the animation plays five times faster.
            GetComponent<Animator>().speed /= (fireDelay / 3f);
        }
    }


    protected override void Execute() { }

    private void Update()
    {
        if (distance > 0)
        {
            float currentMove = speed * Time.deltaTime;
            transform.Translate(new Vector2(0, -currentMove));

            // The last step is not clamped, so distance can end slightly below zero, which stops
            // any further movement.
            this.distance -= currentMove;

            if (this.distance <= 0)
            {
                if (strikeDoneHierarchy)
                {
                    effect.gameObject.SetActive(false);
                    strikeDoneHierarchy.gameObject.SetActive(true);
                    CameraShake.Shake(0.1f, 0.2f);
                }
                gameObject.SetActive(false);
            }
        }
    }
}
