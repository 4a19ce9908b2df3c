/*
 * Base class for pooled spell objects. Stats are fetched lazily from the SpellInfoManager list
 * matching myType on first use of Cooldown, Damage, ChannelingTime or DamageEnemy. DamageEnemy
 * computes damage from those stats and the rune count stored by Init, then raises EnemyHit.
 * Spawning registers the spell in GameManager's ActiveSpells, and despawning runs and clears the
 * one-shot OnDespawn callbacks.
 */
using System;
using UnityEngine;

public abstract class SpellObject : MonoBehaviour, IPoolableUnityObject
{
	#region Fields

	[SerializeField]
	protected SpellEnum spell;

    /// <summary>
    /// Chooses which stats list GetStats searches.
    /// </summary>
    [SerializeField]
    internal SpellType myType = SpellType.Projectile;

    public event EventHandler Tick;

	public SpellEnum Spell => spell;

	#region Events
	public event EventHandler<EnemyHitArgs> EnemyHit;

	#endregion

	public float Cooldown
	{
		get
		{
			if (stats == null)
				GetStats();
			return stats.Cooldown;
		}
	}

	public float Damage
	{
		get
		{
			if (stats == null)
				GetStats();
			// Adds the player's current level to the table value. For example, EnemyDamage 12 at
			// level 3 gives 15.
			return stats.EnemyDamage + PlayerInfo.Instance.CurrentLvl;
		}
	}

	public float ChannelingTime
	{
		get
		{
			if (stats == null)
				GetStats();
			return stats.ChannelingTime;
		}
	}



	public GameObject GameObject
    {
		get 
		{ 
			if (this == null || gameObject == null) 
				return null;
			return gameObject; 
		}
    }
	
	public int PrefabID { get; set; }
	public bool SceneBound { get; set; }

	private SpellCreationParams creationParams;
	protected SpellObjectStats stats;

	protected SpellCreationParams CreationParams => creationParams;
	#endregion

	#region Methods

	#region Normal Methods
	/// <summary>
	/// Callbacks for the next despawn only. They are cleared after running so they do not carry
	/// over to the pooled object's next use.
	/// </summary>
	internal Action OnDespawn;
	public virtual void OnSpawned()
	{
		// The Contains check keeps a respawned instance from being listed twice.
		if (!GameManager.Instance.ActiveSpells.Contains(this))
			GameManager.Instance.ActiveSpells.Add(this);
	}
	public virtual void OnDespawned()
	{
        OnDespawn?.Invoke();
        OnDespawn = null;
    }

	public virtual void Init(SpellCreationParams p)
	{
		creationParams = p;
	}
	#endregion

	public void DamageEnemy(Enemy target, float targetsInAttack = 1, bool destroySelf = false, int xBoom = 0)
	{
		if (stats == null)
			GetStats();
		bool isCrit = false;
		// Damage is (PlayerDamage + xBoom + ExtraDamageForEachRune × RuneAmount) /
		// targetsInAttack. For example, 20 + 0 + 2 × 3 = 26 split over 2 targets gives 13.
		// EnemyHit is raised only if TakeDamage returns true and the target is none of the six
		// listed kinds. Init must already have stored the creation params.
		if (target.TakeDamage(((stats.PlayerDamage(ref isCrit) + xBoom) + (stats.ExtraDamageForEachRune * creationParams.RuneAmount)) / targetsInAttack, stats.Elements, myType, isCrit)
			&& EnemyHit != null&& target.TargetMachine != MachineMarker.Ashbel &&
			target.TargetMachine != MachineMarker.Terrarian && target.TargetMachine != MachineMarker.Elymas
			&& target.TargetMachine != MachineMarker.Neve && target.TargetMachine != MachineMarker.Parthax && target.TargetMachine != MachineMarker.Dummy)
			EnemyHit.Invoke(this, new EnemyHitArgs(target));

		// Uses Destroy rather than returning the object to the pool.
		if (destroySelf)
			Destroy(gameObject);
	}

	private void GetStats()
	{
		switch (myType)
		{
			case SpellType.Projectile:
				// Find leaves stats null when no entry matches this spell.
				stats = SpellInfoManager.Instance.ProjectileStats.Find(s => s.Spell == spell);
				break;
			case SpellType.Trap:
				stats = SpellInfoManager.Instance.TrapStats.Find(s => s.Spell == spell);
				break;
			case SpellType.Follower:
				stats = SpellInfoManager.Instance.FollowerStats.Find(s => s.Spell == spell);
				break;
			case SpellType.Spawning:
				stats = SpellInfoManager.Instance.SpawnStats.Find(s => s.Spell == spell);
				break;
			case SpellType.Pulse:
				stats = SpellInfoManager.Instance.ContinuationStats.Find(s => s.Spell == spell);
				break;
			case SpellType.Strike:
				stats = SpellInfoManager.Instance.StrikeStats.Find(s => s.Spell == spell);
				break;
		}
	}
	#endregion
}

public class EnemyHitArgs : EventArgs
{
	public Enemy Enemy { get; private set; }

	public EnemyHitArgs(Enemy enemy)
	{
		Enemy = enemy;
	}
}
