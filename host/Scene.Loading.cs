using System.Collections.Generic;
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
		var arrow = canvas.Child("MoveOnArrow", false);
		arrow.Add<Image>().sprite = Placeholder.Sprite("MoveOnArrow");
		Build.Root("Prewarmer").Add<Prewarmer>()
			.Set("hintText", canvas.Child("Hint").Add<Text>())
			.Set("moveOnArrow", arrow)
			.Set("enemySpawnPrefab", HostAssets.EnemySpawnEffect)
			.Set("prewarmedEnemiesForSpringBoss", new List<Enemy>())
			.Set("prewarmedEnemiesForSummerBoss", new List<Enemy>())
			.Set("prewarmedEnemiesForFallBoss", new List<Enemy>())
			.Set("prewarmedEnemiesForWinterBoss", new List<Enemy>())
			.Set("prewarmedEnemiesForBloodBoss", new List<Enemy>());
	}
}
