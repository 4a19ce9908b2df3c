/*
 * Drives a follower created by a FollowerSpellObject around the Player. Followers join
 * PlayerFollowing on enable and receive the shared list through OnAdd and OnRemove, and
 * FrostShield followers use their index in it to orbit evenly spaced. Other followers move
 * straight toward the player. A follower hands itself back through owner.RemoveFollower when its
 * lifetime runs out, after absorbing MaxCount + ExtraHits projectiles, or on touching an enemy.
 * EyeForAnEye followers instead hook the player's EyeForAnEye callback and leave the shared list.
 */
using System.Collections.Generic;
using UnityEngine;

public class PlayerFollower : MonoBehaviour
{

    [SerializeField]
    Animator animator;
    int myIndex;
    int counter;
    float damage;

    Player target;

    Animator anim;
    float orbitSpeed;
    float orbitDistance;
    internal float lifetime;

    FollowerSpellObject owner;

    List<PlayerFollower> allFollowers;
    bool _changeAnimation;

    SpriteRenderer spriteRenderer;
    internal int ExtraHits;

    private void Awake()
    {
        anim = GetComponent<Animator>();
        spriteRenderer = GetComponent<SpriteRenderer>();
    }

    [SerializeField] internal int MaxCount = 1;


    public void Init(FollowerSpellObject owner, Player target, FollowerSpellObjectStats stats)
    {
       
        this.owner = owner;
        this.target = target;
        if (stats.Spell == SpellEnum.EyeForAnEye)
        {
            target.EyeForAnEye += EyeForAnEye;


            // This undoes the list membership and subscriptions made in OnEnable, which must
            // already have run, so EyeForAnEye followers take no orbit slot.
            PlayerFollowing<PlayerFollower>.OnAdd -= AllFollowers;
            PlayerFollowing<PlayerFollower>.OnRemove -= RemoveFollower;
            PlayerFollowing<PlayerFollower>.RemoveFollower(this);
        }
        this.lifetime = stats.LifeTime;
        this.orbitSpeed = stats.OrbitSpeed;
        this.orbitDistance = stats.OrbitDistance;
    }


    bool EyeForAnEye(Enemy arg1, int arg2)
    {
        counter++;
        // The return value reports whether the hit was absorbed. With MaxCount 1 and ExtraHits 1,
        // the first two calls return true and the third returns false. When counter equals
        // MaxCount, lifetime drops to 0.8 so the follower lingers briefly.
        if (counter <= MaxCount + ExtraHits)
        {
            anim.SetTrigger("Deflected");
            owner.DamageEnemy(arg1, 1, false, arg2);
            if (counter == MaxCount)
            {
                lifetime = 0.8f;
            }

        }
        return counter <= MaxCount + ExtraHits;
    }



    void OnEnable()
    {
        _changeAnimation = true;
        // Counter resets on every enable, so a reused follower starts with its full hit allowance.
        counter = 0;
        PlayerFollowing<PlayerFollower>.OnAdd += AllFollowers;
        PlayerFollowing<PlayerFollower>.OnRemove += RemoveFollower;
        PlayerFollowing<PlayerFollower>.AddFollower(this);
    }

    private void RemoveFollower(List<PlayerFollower> allFollowers)
    {
        this.allFollowers = allFollowers;
        myIndex = allFollowers.IndexOf(this);
    }

    private void AllFollowers(List<PlayerFollower> allFollowers)
    {
        this.allFollowers = allFollowers;
        myIndex = allFollowers.IndexOf(this);
    }

    void Update()
    {
       
        spriteRenderer.sortingLayerID = GameManager.Player.SpriteRenderer.sortingLayerID;
        spriteRenderer.sortingOrder = GameManager.Player.SpriteRenderer.sortingOrder + 1;

        if (owner.Spell == SpellEnum.FrostShield)
        {
            // Slots are spread evenly around the circle. For example, with 4 followers, index 1 is
            // offset by π/2 radians.
            float angleOffset = (float)myIndex / allFollowers.Count * Mathf.PI * 2;
            Vector2 centerPosition = target.transform.position;
            float currentAngle = Time.time * orbitSpeed + angleOffset;
            float x = Mathf.Cos(currentAngle) * orbitDistance + centerPosition.x;
            float y = Mathf.Sin(currentAngle) * orbitDistance + centerPosition.y;
            // The 3 × deltaTime factor eases the follower toward its slot instead of snapping it
            // there.
            transform.position = Vector2.Lerp(transform.position, new Vector2(x, y), Time.deltaTime * 3);
        }
        else
        {
            // MoveTowards moves at most 1 unit per frame toward the player.
            transform.position = Vector2.MoveTowards(transform.position, target.transform.position, 1);
        }

        lifetime -= Time.deltaTime;
        if(lifetime<=0)
        {
            if (owner.Spell == SpellEnum.EyeForAnEye)
            {
                target.EyeForAnEye -= EyeForAnEye;
            }

            ExtraHits = 0;
            owner.RemoveFollower(this);
        }

    }

    void OnTriggerEnter2D(Collider2D collision)
    {
        var enemy = collision.GetComponent<Enemy>();

        var proj = collision.GetComponent<Projectile>();
        if (proj != null)
        {
            Destroy(proj.gameObject);
            counter++;
            // Removal happens only when counter exactly equals MaxCount + ExtraHits.
            if(counter==MaxCount+ExtraHits)
            {
                if (owner.Spell == SpellEnum.EyeForAnEye)
                {
                    target.EyeForAnEye -= EyeForAnEye;
                }
                ExtraHits = 0;
                owner.RemoveFollower(this);
            }
        }
        else
        {
            if (enemy != null)
            {
                // Touching an enemy deals one hit and removes the follower, whatever hits remain.
                owner.DamageEnemy(enemy, 1, false, 0);
                if (owner.Spell == SpellEnum.EyeForAnEye)
                {
                    target.EyeForAnEye -= EyeForAnEye;
                }
                ExtraHits = 0;
                owner.RemoveFollower(this);
            }
        }
    }

    private void OnDisable()
    {
        PlayerFollowing<PlayerFollower>.OnRemove -= RemoveFollower;
        PlayerFollowing<PlayerFollower>.RemoveFollower(this);
    }
}
