using UnityEngine;

/// <summary>PlayerInfo's health potion (Q): its item and the bottle shown over the player while it heals.</summary>
static partial class HostAssets
{
	/// <summary>Heals half the maximum health over 7 s in ticks of 0.7 s (after its first heal at once).</summary>
	static Potion HealthPotion() => So<Potion>("HealthPotion").Set("consumeEffectPercentage", 50).Set("type", PotType.HealthPotion);

	/// <summary>The bottle over the player's head: a blank animation that fades while the potion heals.</summary>
	static GameObject HealthPotAnimator()
	{
		var go = Build.Prefab("HealthPotAnimator");
		var sprite = go.Add<SpriteRenderer>();
		sprite.sprite = Placeholder.Sprite("HealthPotion");
		Placeholder.Animator(go, "HealthPotAnimator", "Drink");
		go.Add<FadeOut>().Set("targetSprite", sprite);
		return go;
	}
}
