/*
 * Lets a dashing player pass through enemies. On enemy contact during a dash, it asks the player's
 * OnCollision handlers whether to pierce. If PierceEnemy comes back set, it moves the player to
 * the non-enemy layer, records the enemy and shows a floating Pierced label. Enemies are dropped
 * from the record when they leave the trigger.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlameDashPierce : MonoBehaviour
{
    [SerializeField]
    private Player player;

    private SpriteRenderer playerSpriteRenderer;

    private List<Enemy> enemiesOnPlayer = new List<Enemy>();

    private void Start()
    {
        playerSpriteRenderer = player.GetComponent<SpriteRenderer>();
    }
    private void OnTriggerEnter2D(Collider2D collision)
    {
        Enemy enemy = null;
        if ((enemy = collision.GetComponent<Enemy>()) != null)
        {
            // The null and invocation-list checks mean OnCollision is raised only when something
            // is subscribed, since invoking a null delegate would throw.
            if (player.Dashing && player.OnCollision != null && player.OnCollision.GetInvocationList().Length > 0)
            {
                CustomEventArgs customEventArgs = new CustomEventArgs();
                player.OnCollision(this, customEventArgs);
                if (customEventArgs.PierceEnemy)
                {
                    player.gameObject.layer = UnitySingleton<GameManager>.Instance.NonEnemyLayer;
                    enemiesOnPlayer.Add(enemy);
                    GameManager.ObjectBuilder.BuildFlyingLabelText(player.transform.Pos2D(), LocalizationKit.Instance[TextMarker.Pierced], PlayerCasting.Instance.PickUp, false);
                }
            }
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        Enemy enemyCollision = collision.GetComponent<Enemy>();
        Enemy enemy = enemyCollision;
        if (enemyCollision != null && enemiesOnPlayer.Contains(enemy))
        {
            enemiesOnPlayer.Remove(enemy);
        }
    }
}
