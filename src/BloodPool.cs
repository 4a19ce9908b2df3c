/*
 * Applies a blood-pool damage-over-time state to every enemy that is not dead when the spell
 * starts. Update then counts effectTime down, clears each living enemy's AffectedByArchSpell flag
 * and destroys the spell. Per-enemy timers are set on each enemy, but the damage value lives on
 * the shared EnemyBloodPool instance, so every affected enemy uses the last Damage written there.
 */
using UnityEngine;


public class BloodPool : ArchSpell
{
    #region Variables
    #region Prefabs
    #endregion


    #region UI/Misc

    #endregion
    private float screenEffectTimer;
    #endregion


    #region KeyFunctions

    void Start()
    {

        // Setup is skipped while the application is closing, so no enemy is touched then.
        if (!Singleton.IsApplicationClosing)
        {
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    // The burn timer starts at the full effectTime, and both tick counters start
                    // at tickRate.
                    GameManager.Instance.EnemiesInArena[i].HeatWaveBurnTimer = effectTime;
                    GameManager.Instance.EnemiesInArena[i].MachineInstance.ActivateAdditiveState(GameManager.Instance.EnemiesInArena[i], EnemyBloodPool.Instance);
                    EnemyBloodPool.Instance.BloodDamage = Damage;
                    GameManager.Instance.EnemiesInArena[i].CurrentHeatWaveTimer = tickRate;
                    GameManager.Instance.EnemiesInArena[i].MaxCurrentHeatWaveTimer = tickRate;
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = true;
                }
            }
        }

    }



    void Update()
    {
        effectTime -= Time.deltaTime;
        if (effectTime <= 0)
        {
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                if (GameManager.Instance.EnemiesInArena[i].ActiveState != EnemyDeath.Instance)
                {
                    GameManager.Instance.EnemiesInArena[i].AffectedByArchSpell = false;
                }
            }
            Destroy(gameObject);
        }

    }
    #endregion
}
