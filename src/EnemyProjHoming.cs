/*
 * Each call eases velocity toward the unnormalized offset to the player by deltaTime * effect, so
 * a farther player gives a larger target velocity.
 */
using UnityEngine;

public class EnemyProjHoming : EnemyRune<Projectile> {
    [SerializeField] private float effect = 0.8f;

    public override bool Invoke(Projectile activeProjectile) {
        activeProjectile.Velocity = Vector2.Lerp(
            activeProjectile.Velocity,
            GameManager.Player.transform.Pos2D() - activeProjectile.transform.Pos2D(), 
            Time.deltaTime * effect);
        return true;
    }
}
