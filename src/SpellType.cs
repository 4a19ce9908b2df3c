/// <summary>
/// Spell type codes 721 to 726 equal TextMarker ProjectileType to SpawnType; None is 0.
/// </summary>
public enum SpellType
		{
			None,
			Projectile = 721,
			Trap = 722,
			Follower = 723,
			Pulse = 724,
			Strike = 725,
			Spawning = 726
		}
