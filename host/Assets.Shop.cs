using UnityEngine;

/// <summary>The prices of the runes the rune shop sells (the runes themselves are in Assets.Runes.cs).</summary>
static partial class HostAssets
{
	/// <summary>Sets the prices of the runes the shop sells (made with the boot scene, as the spells).</summary>
	static void ShopItems()
	{
		foreach (var (rune, cost) in new[] { ("Intensify", 25), ("Contagious", 40), ("Frostbite", 30), ("Homing", 35) })
			Resources.Load<Rune>("Items/Runes/" + rune).Set("costInShop", cost);
	}
}
