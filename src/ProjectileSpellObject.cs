/*
 * Fires a group of projectiles taken from a fixed hierarchy and returns to the pool once they are
 * all gone. OnSpawned either launches every projectile at once in a fan around the aim direction
 * or, for delayed casts, leaves a count that Update releases one at a time on the delay timer.
 * Each projectile reports its end through DespawnProjectile, which shows the hit effect with the
 * same index. When none remain active or pending, Update waits despawnTime so the hit effects can
 * play, then hides them and despawns.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using UnityEngine;

public class ProjectileSpellObject : SpellObject
{
    [SerializeField] private GameObject[] hitEffectsHierarchy = null;
    [SerializeField] private PlayerProjectile[] projectilesInHierarchy;
    [SerializeField] private float despawnTime = 1;

    /// <summary>
    /// Index of the next projectile released by Update; reset to 0 once the pending count reaches
    /// zero.
    /// </summary>
    private int elementAt = 0;

    private bool despawning;
    private float despawnTimer;
    /// <summary>
    /// Projectiles still waiting to be released; zero after an immediate cast.
    /// </summary>
    private int projectileCount;
    private float delayedCastTimerCurrent;

    private List<PlayerProjectile> activeProjectiles = new List<PlayerProjectile>();
    private List<EventHandler<CustomEventArgs>> projectileRunes = new List<EventHandler<CustomEventArgs>>();

    public List<EventHandler<CustomEventArgs>> ProjectileRunes => projectileRunes;
    public ReadOnlyCollection<PlayerProjectile> ActiveProjectiles => activeProjectiles.AsReadOnly();

    private ProjectileSpellObjectStats sInfo;

    #region VisualStuff
    internal Action<PlayerProjectile> VelocityManipulation;
    internal Action<PlayerProjectile> OnFirstProjectileSpawned;
    public Action<PlayerProjectile> ActivatingPlayerProjectile;
    #endregion

    public void DespawnProjectile(PlayerProjectile proj)
    {
        activeProjectiles.Remove(proj);
        proj.gameObject.SetActive(false);
        var instanceAt = 0;
        // Hit effects are matched to projectiles by their position in the two arrays.
        for (int i = 0; i < projectilesInHierarchy.Length; i++)
        {
            if(projectilesInHierarchy[i] == proj)
            {
                instanceAt = i;
            }
        }
        if (hitEffectsHierarchy.Length != 0)
        {
            hitEffectsHierarchy[instanceAt].transform.position = proj.transform.position;
            hitEffectsHierarchy[instanceAt].transform.rotation = proj.transform.rotation;
            hitEffectsHierarchy[instanceAt].SetActive(true);
        }

        // Despawn is delayed rather than immediate so hit effects stay visible; e.g. a despawnTime
        // of 1 keeps them for about a second.
        if (activeProjectiles.Count == 0 && projectileCount <= 0)
        {
            despawning = true;
            despawnTimer = despawnTime;
        }
    }

    public override void OnSpawned()
    {
        base.OnSpawned();
        if (sInfo.ProjectileCount != projectilesInHierarchy.Length)
        {
            Debug.LogError("There are less projectiles in hierarchy: " + (projectilesInHierarchy.Length < sInfo.ProjectileCount) +  " this msg is only showed when the amounts dont allign");
        }
        projectileCount = sInfo.ProjectileCount;
        if (!sInfo.DelayedCast)
        {
            for (int i = 0; i < sInfo.ProjectileCount; i++)
            {
                float totalInaccuracyInRad = sInfo.ProjectileSpread * Mathf.Deg2Rad;
                float aimDirectionAngleRad = Mathf.Atan2(CreationParams.AimDirection.y, CreationParams.AimDirection.x);

                float additionalDirectionAngleRad = 0;

                if (sInfo.ProjectileCount > 1)
                {
                    if (sInfo.RandomSpread)
                    {
                        // Random spread picks an offset within half the spread on either side.
                        additionalDirectionAngleRad = UnityEngine.Random.Range(-totalInaccuracyInRad, totalInaccuracyInRad) / 2;
                    }
                    else
                    {
                        // Even spread fans across the full spread: with 3 projectiles and 30
                        // degrees, i = 0, 1 and 2 give offsets of -15, 0 and +15 degrees around
                        // the aim.
                        additionalDirectionAngleRad = -totalInaccuracyInRad / 2 + i / ((float)sInfo.ProjectileCount - 1) * (totalInaccuracyInRad);
                    }
                }
                float projectileDirection = aimDirectionAngleRad + additionalDirectionAngleRad;

                Vector2 projectileMovement = new Vector2(Mathf.Cos(projectileDirection), Mathf.Sin(projectileDirection));

                projectilesInHierarchy[i].gameObject.SetActive(true);
                projectilesInHierarchy[i].transform.localPosition = Vector3.zero;
                // Inherited player velocity adds at 20 percent; speed varies by half the variation
                // each way, so Speed 10 with variation 4 gives 8 to 12.
                projectilesInHierarchy[i].Init(this, CreationParams.VelocityOffset * (sInfo.InheritPlayerVelocity ? 1 : 0) * 0.2f + projectileMovement * (sInfo.Speed + UnityEngine.Random.Range(-sInfo.SpeedRandomVariation, sInfo.SpeedRandomVariation) / 2), sInfo.Friction, sInfo.FrictionChangeSpeed, sInfo.LivingTime, sInfo.KnockBack, sInfo.OnGround, sInfo.FreezeRotation, spell, sInfo.HitDelay, false);
                activeProjectiles.Add(projectilesInHierarchy[i]);
                if (ActivatingPlayerProjectile != null)
                {
                    ActivatingPlayerProjectile(projectilesInHierarchy[i]);
                }
            }
            // Nothing is left for Update to release after an immediate cast.
            projectileCount = 0;
        }
    }

    private void Awake()
    {
        stats = SpellInfoManager.Instance.ProjectileStats.Find(s => s.Spell == spell);
        sInfo = (ProjectileSpellObjectStats)stats;
    }

    private void Update()
    {
        if (despawning)
        {
            despawnTimer -= Time.deltaTime;
            if (despawnTimer <= 0)
            {
                despawning = false;
                for (int j = 0; j < hitEffectsHierarchy.Length; j++)
                {
                    if (hitEffectsHierarchy[j] != null)
                    {
                        hitEffectsHierarchy[j].SetActive(false);
                    }
                }
                UnityObjectPool.Despawn(this);
            }
        }
        // This branch needs a pending count, which only delayed casts leave, so it applies to
        // ground projectiles cast with a delay; each starts still at the player's position.
        if (sInfo.OnGround && projectileCount > 0 && delayedCastTimerCurrent <= 0)
        {
            delayedCastTimerCurrent = sInfo.DelayedTimer;
            projectileCount -= 1;
            projectilesInHierarchy[elementAt].Init(this, Vector2.zero, sInfo.Friction, sInfo.FrictionChangeSpeed, sInfo.LivingTime, sInfo.KnockBack, sInfo.OnGround, sInfo.FreezeRotation, SpellEnum.FlameDash, sInfo.HitDelay, false);
            activeProjectiles.Add(projectilesInHierarchy[elementAt]);
            projectilesInHierarchy[elementAt].transform.position = GameManager.Player.transform.position;
            projectilesInHierarchy[elementAt].gameObject.SetActive(true);
            if (ActivatingPlayerProjectile != null)
            {
                ActivatingPlayerProjectile(projectilesInHierarchy[elementAt]);
            }
            elementAt++;
        }
        else if (sInfo.DelayedCast && projectileCount > 0 && delayedCastTimerCurrent < 0)
        {
            // Delayed releases that are not on the ground fly straight along the aim direction
            // with no spread, starting from the player's current position. With a fresh timer of 0
            // this branch waits one frame, because it needs the timer below zero while the ground
            // branch accepts zero.
            delayedCastTimerCurrent = sInfo.DelayedTimer;
            projectileCount -= 1;
            float aimDirectionAngleRad = Mathf.Atan2(CreationParams.AimDirection.y, CreationParams.AimDirection.x);

            float additionalDirectionAngleRad = 0;

            float projectileDirection = aimDirectionAngleRad + additionalDirectionAngleRad;

            Vector2 projectileMovement = new Vector2(Mathf.Cos(projectileDirection), Mathf.Sin(projectileDirection));

            var projectile = projectilesInHierarchy[elementAt];
            projectile.gameObject.SetActive(true);
            projectile.transform.position = GameManager.Player.transform.position;
            projectile.Init(this, CreationParams.VelocityOffset * (sInfo.InheritPlayerVelocity ? 1 : 0) * 0.2f + projectileMovement * (sInfo.Speed + UnityEngine.Random.Range(-sInfo.SpeedRandomVariation, sInfo.SpeedRandomVariation) / 2), sInfo.Friction, sInfo.FrictionChangeSpeed, sInfo.LivingTime, sInfo.KnockBack, sInfo.OnGround, sInfo.FreezeRotation, spell, sInfo.HitDelay, false);
            activeProjectiles.Add(projectile);
            if(ActivatingPlayerProjectile != null)
            {
                ActivatingPlayerProjectile(projectile);
            }
            elementAt++;
        }
        // Resetting here lets the next spawn release from the first projectile again.
        if (projectileCount == 0)
        {
            elementAt = 0;
        }
        #region VisualStuff

        if(activeProjectiles.Count > 0)
        {
            if(OnFirstProjectileSpawned!=null)
            {
                // Called every frame with the first active projectile while any remain.
                OnFirstProjectileSpawned(activeProjectiles[0]);
            }
        }

        #endregion

        // Decremented every frame, so after a release the next waits DelayedTimer seconds; e.g.
        // 0.2 with 3 projectiles spaces them about 0.2 seconds apart.
        delayedCastTimerCurrent -= Time.deltaTime;
    }
}
