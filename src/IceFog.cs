/*
 * Enemy fog spell that drifts around and damages everything inside its trigger on a timer. With a
 * Character component it wanders between preset positions; otherwise an AIPath moves it toward the
 * player's target points. Each tick deals a fixed 40 to the player and the enemy info's
 * AttackDamage to each ally inside. It destroys itself when the player dies or when the boss death
 * of its controlling enemy fires, and it halts its timer while a boss is talking.
 */
using UnityEngine;
using Pathfinding;
using System.Collections.Generic;

public class IceFog : EnemySpell
{
    [SerializeField] private float damageTime;
    [SerializeField] private Enemy controlingEnemy;
    [SerializeField] private Vector2[] positionsAvailable;
    private AIPath path;
    private EnemyInfo info;
    private Vector2 targetPos;
    private float damageTimer;
    private bool playerInRange;
    private Character movement;
    private List<Ally> alliesInRange = new List<Ally>();

    private void Awake()
    {
        // The first damage tick comes a full damageTime after spawning, not on the first frame.
        damageTimer = damageTime;
        movement = GetComponent<Character>();
        if(movement != null)
        {
            targetPos = ChoosePosition();
        }
        path = GetComponent<AIPath>();
        if(path != null)
        {
            path.targets = GameManager.Player.ChildrenTargetPoints;  
        }
    }

    private Vector2 ChoosePosition()
    {
        var chosenPos = Vector2.zero;
        if(movement != null)
        {
            //Random index
            var randomIndex = Random.Range(0, positionsAvailable.Length);
            chosenPos = positionsAvailable[randomIndex];
            // A point within 1 unit of the fog is swapped for a neighbour: with three points and
            // index 0 too close, index 1 is used; for any other index the one before it is used.
            if(Vector2.Distance(chosenPos, transform.position) <= 1f)// if to close
            {
                //select another one
                if(randomIndex > 0)
                {
                    chosenPos = positionsAvailable[randomIndex - 1];
                }
                else
                {
                    chosenPos = positionsAvailable[randomIndex + 1];
                }
            }
        }
        return chosenPos;
    }

    public override void Init(Vector2 vec, Enemy sender)
    {
        controlingEnemy = sender;
        transform.position = vec;
    }

    private void Start()
    {
        // The stats fetched here supply the AttackDamage dealt to allies.
        info = EnemyInfoManager.Instance.GetInfo(controlingEnemy.TargetMachine);

        if(controlingEnemy != null)
        {
            BossDeath.Instance.AddOnDeathEnter(controlingEnemy, DestroyGameObject);
        }
        GameManager.Player.OnDeath += DestroyGameObject;
    }

    /// <summary>
    /// Two overloads: this one fits the player's OnDeath, the other the boss death callback with
    /// its Enemy argument. The this != null check uses Unity's null for destroyed objects, so a
    /// callback after destruction does nothing.
    /// </summary>
    void DestroyGameObject()
    {
        if (this != null)
        {
            Destroy(gameObject);
        }
    }

    private void OnDestroy()
    {
        if (Singleton.IsApplicationClosing == false && GameManager.Player != null)
        {
            GameManager.Player.OnDeath -= DestroyGameObject;
            if(controlingEnemy != null)
            {
                BossDeath.Instance.RemoveOndeathAction(controlingEnemy, DestroyGameObject);
            }
        }
    }
    void DestroyGameObject(Enemy obj)
    {
        if (this != null)
        {
            Destroy(gameObject);
        }
    }

    public override void OnDespawned() { }

    public override void OnSpawned() { }

    // Update is called once per frame
    private void Update()
    {
        // Returning here skips movement and the damage timer, so no damage ticks while a boss
        // talks.
        if(UnitySingleton<GameManager>.Instance.BossIsTalking == true)
        {
            if(path != null)
            {
                path.canMove = true;
                path.canSearch = true;
            }
            return;
        }

        if (movement != null)
        {           
            movement.IgnoreFlip = true;
            movement.MoveDirection = targetPos - transform.Pos2D();
            movement.MoveAccel = 10;
            movement.MoveSpeed = 1;
            movement.Movement();
            // Once within 1 unit of the target a new one is chosen, so the fog keeps moving
            // between points.
            if (Vector2.Distance(targetPos, transform.position) <= 1f)//if to close
            {
                //Select a new one
                targetPos = ChoosePosition();
            }
        }
        else if (path != null)
        {
            path.canMove = true;
            path.canSearch = true;
        }
        //Timer
        damageTimer -= Time.deltaTime;
        if(damageTimer <= 0f)
        {
            damageTimer = damageTime;
            //If you are in range apply damage
            if(playerInRange == true)
            {
                // The player takes a fixed 40, while allies take the controlling enemy's
                // AttackDamage.
                GameManager.Player.TakeDamage(40, controlingEnemy, false);
            }
            for(int i = 0; i < alliesInRange.Count; i++)
            {
                alliesInRange[i].TakeDamage(info.AttackDamage);
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if(collision.GetComponent<Player>() != null)//If it is the player
        {
            playerInRange = true;
            return;
        }
        var ally = collision.GetComponent<Ally>();
        if(ally != null)
        {
            alliesInRange.Add(ally);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if(collision.GetComponent<Player>() != null)//If it is the player
        {
            playerInRange = false;
            return;
        }
        var ally = collision.GetComponent<Ally>();
        if (ally != null)
        {
            alliesInRange.Remove(ally);
        }
    }
}
