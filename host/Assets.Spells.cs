using System.Collections.Generic;

/// <summary>The spells' stat tables in SpellInfoManager, one row per spell.</summary>
static partial class HostAssets
{
	/// <summary>Called while the boot scene is built, so the spells' prefabs live with the persistent objects.</summary>
	public static SpellInfoManager SpellInfo() => So<SpellInfoManager>("SpellInfoManager")
		.Set("projectileStats", new List<ProjectileSpellObjectStats>(ShopItems()) { Fireball() })
		.Set("strikeStats", new List<StrikeSpellObjectStats>())
		.Set("trapStats", new List<TrapSpellObjectStats>())
		.Set("followerStats", new List<FollowerSpellObjectStats>())
		.Set("continuationStats", new List<ContinuationSpellObjectStats>())
		.Set("spawnStats", new List<SpawnSpellObjectStats>());
}
