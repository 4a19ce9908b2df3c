/*
 * Builds the loading scene: a canvas with a background image, a hint text and a move-on arrow,
 * plus a Prewarmer that gets those pieces, the enemy spawn effect and one boss-minion list per
 * season.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>The loading screen before the arena: a hint while the Prewarmer warms the pools, then any key goes on.</summary>
static partial class HostScenes
{
	static void Loading()
	{
		var canvas = Build.Root("LoadingCanvas");
		canvas.Add<Canvas>();
		canvas.Child("LoadingImage").Add<Image>().sprite = Placeholder.Sprite("LoadingImage");
		// The arrow is built inactive and handed to the Prewarmer as moveOnArrow.
		var arrow = canvas.Child("MoveOnArrow", false);
		arrow.Add<Image>().sprite = Placeholder.Sprite("MoveOnArrow");
		// Each boss list is that season's minions concatenated with themselves, so Spring minions
		// [A, B] become [A, B, A, B].
		Build.Root("Prewarmer").Add<Prewarmer>()
			.Set("hintText", canvas.Child("Hint").Add<Text>())
			.Set("moveOnArrow", arrow)
			.Set("enemySpawnPrefab", HostAssets.EnemySpawnEffect)
			.Set("prewarmedEnemiesForSpringBoss", HostAssets.BossMinions[Season.Spring].Concat(HostAssets.BossMinions[Season.Spring]).ToList())
			.Set("prewarmedEnemiesForSummerBoss", HostAssets.BossMinions[Season.Summer].Concat(HostAssets.BossMinions[Season.Summer]).ToList())
			.Set("prewarmedEnemiesForFallBoss", HostAssets.BossMinions[Season.Fall].Concat(HostAssets.BossMinions[Season.Fall]).ToList())
			.Set("prewarmedEnemiesForWinterBoss", HostAssets.BossMinions[Season.Winter].Concat(HostAssets.BossMinions[Season.Winter]).ToList())
			.Set("prewarmedEnemiesForBloodBoss", HostAssets.BossMinions[Season.Blood].Concat(HostAssets.BossMinions[Season.Blood]).ToList());
	}
}
