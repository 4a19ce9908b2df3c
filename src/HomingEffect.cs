using UnityEngine;

/// <summary>
/// Script to change velocity of projecitles with chance to change projectile to nearest enemy
/// and increase rotation speed for each stack of the rune
/// </summary>
public class HomingEffect : SpellEffect
{
    /// <summary>
    /// Rolled once per activation, so every projectile of one cast either homes or does not.
    /// </summary>
    bool active;
    ProjectileSpellObject spellObj;

    void OnEnable()
    {
        if (spellObj != null)
            active = Random.value <= chance;
    }

    void Start()
    {
        spellObj = (ProjectileSpellObject)spell;
        spellObj.VelocityManipulation += Homing;
        active = Random.value <= chance;
    }

    /// <summary>
    /// Called each frame per projectile; steers toward the nearest enemy in the arena.
    /// </summary>
    void Homing(PlayerProjectile proj)
    {
        if (active)
        {
            float dist = Mathf.Infinity;
            float distcheck;
            Transform target = null;
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (dist > (distcheck = Vector2.Distance(proj.transform.Pos2D(),GameManager.Instance.EnemiesInArena[i].transform.Pos2D())))
                {
                    dist = distcheck;
                    target = GameManager.Instance.EnemiesInArena[i].transform;
                }
            }
            if (target != null)
                proj.Velocity = Vector2.Lerp(proj.Velocity, target.Pos2D() - proj.transform.Pos2D(), Time.deltaTime * (combinationAmount + 1) * 0.8f);
        }
    }
}
