/*
 * Fires the front animator's Attack trigger when a non-trigger enemy collider enters this trigger
 * and that enemy is not in its death state.
 */
using UnityEngine;

public class WhirlAttackandWaterController : MonoBehaviour
{
    [SerializeField]
    private Animator frontAnimator;

    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.isTrigger == false)
        {
            Enemy enemy = collision.GetComponent<Enemy>();

            if (enemy && enemy.ActiveState != EnemyDeath.Instance)
            {
                frontAnimator.SetTrigger("Attack");
            }
        }
    }
}
