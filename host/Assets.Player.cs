using System.Collections.Generic;
using UnityEngine;

/// <summary>The player's state controller and its state assets.</summary>
static partial class HostAssets
{
	/// <summary>The PlayerController asset with the player states; PlayerDash leaves after-images.</summary>
	public static PlayerController PlayerController() => So<PlayerController>("PlayerController").Set("allowedStates", new List<State>
	{
		So<PlayerDefault>("PlayerDefault"),
		So<PlayerImmobile>("PlayerImmobile"),
		So<PlayerDash>("PlayerDash").Set("afterImage", AfterImage()),
		So<PlayerChanneling>("PlayerChanneling"),
		So<PlayerDead>("PlayerDead"),
		So<PlayerArchCast>("PlayerArchCast"),
		So<PlayerAuto>("PlayerAuto"),
		So<PlayerFlameDash>("PlayerFlameDash"),
	});

	/// <summary>A ghost of the player's sprite that fades and destroys itself.</summary>
	static SpriteRenderer AfterImage()
	{
		var go = Build.Prefab("PlayerAfterImage");
		var sprite = go.Add<SpriteRenderer>();
		sprite.sprite = Placeholder.Sprite("PlayerDash");
		go.Add<FadeOut>().Set("targetSprite", sprite).Set("time", 0.2f).Set("destroy", true);
		return sprite;
	}
}
