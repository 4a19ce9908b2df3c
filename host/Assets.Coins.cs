using UnityEngine;

/// <summary>The coins that enemies drop: ObjectBuilder.BuildCoin picks one of three, and Coin reads its worth from its name.</summary>
static partial class HostAssets
{
	public static ObjectBuilder Coins(ObjectBuilder builder) => builder
		.Set("coinPrefab", CoinPrefab("GoldCoin")).Set("silverCoinPrefab", CoinPrefab("SilverCoin")).Set("brownCoinPrefab", CoinPrefab("BrownCoin"));

	/// <summary>A pooled coin: a body that scatters it, and a trigger that meets the player's CoinPickup ring.</summary>
	static Coin CoinPrefab(string name)
	{
		var go = Build.Prefab(name);
		go.tag = "Coin";
		go.Add<SpriteRenderer>().sprite = Placeholder.Sprite(name);
		go.Add<Rigidbody2D>().gravityScale = 0;
		var zone = go.Add<CircleCollider2D>();
		zone.isTrigger = true;
		zone.radius = 0.2f;
		return go.Add<Coin>();
	}
}
