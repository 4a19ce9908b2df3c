using System;
using UnityEngine;

/// <summary>
/// Pooled spell that turns its child area on when spawned and off when despawned.
/// </summary>
public class ContinuationSpellObject : SpellObject
{
    #region Editor Fields
    [SerializeField]
    private ContinuationSpell continuationSpellHierarchy;
    #endregion

    #region Functions
    #region Private Fields
    private ContinuationSpellObjectStats sInfo;
    #endregion

    #region Delegate
    /// <summary>
    /// Called inside OnTriggerEnter on Spell when it collides with an enemy
    /// </summary>
    internal Action<Enemy> OnCollisionWithEnemy;

    /// <summary>
    /// Called inside OnTriggerEnter on Spell when it collides with an enemyShot
    /// </summary>
    internal Action<GameObject> OnCollisionWithShot;
    #endregion
    #region Overrides
    public override void OnSpawned()
    {
        base.OnSpawned();
        // sInfo is looked up in Awake, so spawning relies on Awake having already run.
        continuationSpellHierarchy.Init(this, sInfo.Spell, sInfo.TickRate, sInfo.ResourceCost);
        continuationSpellHierarchy.transform.localPosition = Vector3.zero;
        continuationSpellHierarchy.gameObject.SetActive(true);
        // Whether the player may move while the spell is active comes from the spell's stats.
        UnitySingleton<GameManager>.Instance.AllowMovement = sInfo.AllowMovement;
    }

    public override void OnDespawned()
    {
        base.OnDespawned();
        continuationSpellHierarchy.gameObject.SetActive(false);
        // OnCollisionWithEnemy is not cleared here, only OnCollisionWithShot.
        OnCollisionWithShot = null;
        if(UnitySingleton<GameManager>.Instance != null && GameManager.Player != null)
        {
            GameManager.Player.ContinuationSpellActive = false;
            UnitySingleton<GameManager>.Instance.AllowMovement = true;
        }
    } 
    #endregion
    #endregion
    #region UnityCB
    private void Awake()
    {
        sInfo = SpellInfoManager.Instance.ContinuationStats.Find(s => s.Spell == spell);
        this.stats = sInfo;
    }
    #endregion
}
