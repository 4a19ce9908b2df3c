using UnityEngine;

/// <summary>
/// The health and mana potions, items in Resources "Items", and what PlayerInfo holds of them: the potion assets and
/// the drinking animations shown above the player while one works.
/// </summary>
static partial class HostAssets
{
	static void Potions()
	{
		EngineHost.RegisterAsset("Items/Potions/HealthPotion", Potion("HealthPotion", PotType.HealthPotion, TextMarker.HealthPotName, TextMarker.HealthPotDesc));
		EngineHost.RegisterAsset("Items/Potions/ManaPotion", Potion("ManaPotion", PotType.ManaPotion, TextMarker.ManaPotName, TextMarker.ManaPotDesc));
	}

	/// <summary>A potion works for 3 s in ticks of 0.5 s, giving back a fifth of the maximum on top of its first draught.</summary>
	static Potion Potion(string name, PotType type, TextMarker nameOfItem, TextMarker description) => So<Potion>(name)
		.Set("id", name).Set("type", type).Set("nameOfItem", nameOfItem).Set("descriptionOfItem", description).Set("icon", Placeholder.Sprite(name))
		.Set("costInShop", 10).Set("consumeTime", 3f).Set("tickRate", 0.5f).Set("consumeEffectPercentage", 20);

	/// <summary>PlayerInfo with its potions and their animations.</summary>
	static PlayerInfo PlayerInfo() => So<PlayerInfo>("PlayerInfo")
		.Set("healthPotion", Resources.Load<Potion>("Items/Potions/HealthPotion"))
		.Set("manaPotion", Resources.Load<Potion>("Items/Potions/ManaPotion"))
		.Set("healthPotAnimator", PotAnimator("HealthPotAnimator"))
		.Set("manaPotAnimator", PotAnimator("ManaPotAnimator"));

	/// <summary>The potion drunk above the player's head: it fades over the potion's time (PlayerInfo sets it) and goes.</summary>
	static GameObject PotAnimator(string name)
	{
		var go = Build.Prefab(name);
		var sprite = go.Add<SpriteRenderer>();
		sprite.sprite = Placeholder.Sprite(name);
		Placeholder.Animator(go, name, "Drink");
		go.Add<FadeOut>().Set("targetSprite", sprite).Set("destroy", true);
		return go;
	}
}
