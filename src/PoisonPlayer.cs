/*
 * Poison hazard on the ground. When the player's solid collider first touches it and the player is
 * not already poisoned, it plays an explosion, marks the player poisoned, attaches a poisoned
 * effect and can stun. While its effect exists and the flag holds, it deals damage in ticks and
 * destroys itself after the last one; otherwise it counts down its time on the ground. OnDestroy
 * removes the effect and clears the flag.
 */
using UnityEngine;

public class PoisonPlayer : MonoBehaviour
{
    [SerializeField]
    private GameObject playerPoisonedPrefab;
    [SerializeField]
    private int poisonTick = 5;
    [SerializeField]
    private float timePoisonDamage = 0.9f;
    [SerializeField]
    private float timeOnGround = 10.5f;
    [SerializeField]
    private bool doStun;
    [SerializeField]
    private GameObject stunAnimationPrefab;

    private float poisonTicker;

    private GameObject playerPoisoned;

    private float timerOnGround;

    void Start ()
    {
        poisonTicker = timePoisonDamage;
        timerOnGround = timeOnGround;
    }

    // Update is called once per frame
    void Update ()
    {
        // Only the hazard that created the effect deals the damage.
        if (playerPoisoned != null && GameManager.Player.Poisoned)
        {
            poisonTicker -= Time.deltaTime;
            if (poisonTicker <= 0)
            {
                // With the defaults, 5 ticks of 8 damage every 0.9 s make 40 damage over about 4.5
                // s, after which the hazard destroys itself.
                poisonTick--;
                poisonTicker = timePoisonDamage;
                GameManager.Player.TakeDamage(8, null, true);

                if (poisonTick <= 0)
                {
                    Destroy(gameObject);
                }
            }
        }
        else
        {
            // The ground timer also runs when the poisoned flag is false while this hazard's
            // effect still exists.
            timerOnGround -= Time.deltaTime;
            if (timerOnGround <= 0)
            {
                Destroy(gameObject);
            }
        }
    }

    private void OnDestroy()
    {
        // Cleanup is skipped during application shutdown and when no player exists.
        if (!Singleton.IsApplicationClosing && GameManager.Player != null)
        {
            if (playerPoisoned != null)
            {
                Destroy(playerPoisoned);
                // Only the hazard that attached the effect clears the flag, so another hazard's
                // poison is left untouched.
                GameManager.Player.Poisoned = false;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The shared flag stops a second hazard from stacking poison on a player who is already
        // poisoned.
        if (!collision.isTrigger && collision.GetComponent<Player>() != null && playerPoisoned == null &&
                !GameManager.Player.Poisoned)
        {
            GetComponent<Animator>().Play("CoralTrickserExplosion");
            GameManager.Player.Poisoned = true;

            playerPoisoned = Instantiate(playerPoisonedPrefab);
            playerPoisoned.transform.SetParent(GameManager.Player.transform);
            playerPoisoned.transform.localPosition = Vector2.zero;

            if (doStun)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Coral_Trickster_SA_1");

                // Sets one second of immobility before switching the player's state machine to the
                // immobile state.
                GameManager.Player.ImmobileTimer = 1;
                GameManager.Player.MachineInstance.ChangeState(PlayerImmobile.Instance, GameManager.Player);

                Instantiate(stunAnimationPrefab,
            new Vector3(GameManager.Player.transform.position.x, GameManager.Player.transform.position.y + 1.5f,
                GameManager.Player.transform.position.z), Quaternion.identity, GameManager.Player.transform);
            }
        }
    }
}
