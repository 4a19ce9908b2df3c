/*
 * Handles the collisions of a Terrarian enemy. Start registers StopStun with BossDeath so the stun
 * flag clears when the enemy enters death, and OnDestroy removes that callback again.
 */
using UnityEngine;

[RequireComponent(typeof(Enemy))]
public class TerrarianChargeCollision : MonoBehaviour
{
    private Enemy enemy;

    internal bool DoStun;

    private void Awake()
    {
        this.enemy = this.GetComponent<Enemy>();
        this.DoStun = false;
    }

    private void Start()
    {
        BossDeath.Instance.AddOnDeathEnter(this.enemy, StopStun);
    }

    private void OnDestroy()
    {
        BossDeath.Instance.RemoveOndeathAction(this.enemy, StopStun);
    }

    private void StopStun(Enemy obj)
    {
        this.DoStun = false;
    }

    private void OnCollisionEnter2D(Collision2D collision)
    {
        if (this.enemy.ActiveState == BossDeath.Instance)
        {
            return;
        }

        // With DoStun set, hitting an object on layer 9 switches the enemy into the TerrarianHulk
        // state and skips the player check.
        if (collision.gameObject.layer == 9 && this.DoStun)
        {
            this.enemy.MachineInstance.ChangeState(TerrarianHulk.Instance, this.enemy);
            return;
        }

        Player player = collision.gameObject.GetComponent<Player>();
        if (player != null)
        {
            player.TakeDamage(this.enemy.MyInfo.AttackDamage, this.enemy, true);

            // A stunning hit also holds the player immobile for 1.5 seconds and moves the enemy
            // into its punch state.
            if (this.DoStun)
            {
                player.ImmobileTimer = 1.5f;
                player.MachineInstance.ChangeState(PlayerImmobile.Instance, player);
                this.enemy.MachineInstance.ChangeState(TerrarianHulkPunch.Instance, this.enemy);
            }
        }
    }
}
