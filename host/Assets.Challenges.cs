using UnityEngine;

/// <summary>
/// The challenges under Resources "Challenges", read once by GameManager.Awake (StaticData): registered by the
/// MasterScene builder, after the enemy kinds their waves spawn and the spells they reward.
/// </summary>
static partial class HostAssets
{
	public static void Challenges()
	{
		// Spring's first challenge: one earth golem straight above the arena's middle; it teaches Magma Shot.
		Challenge("Spring1", Season.Spring, 1, TextMarker.Spring1, TextMarker.ChallengeInfoSpring1, TextMarker.ChallengeInfoSpring1Weakness, 2,
			Wave(Spawn(MachineMarker.EarthGolem, 90, 50))).Set("spellToUnlock", Resources.Load<Spell>("Items/Spells/MagmaShot"));
		// Spring's second: locked until the first is done.
		Challenge("Spring2", Season.Spring, 2, TextMarker.Spring2, TextMarker.ChallengeInfoSpring2, TextMarker.ChallengeInfoSpring2Weakness, 3,
			Wave(Spawn(MachineMarker.EarthGolem, 60, 50), Spawn(MachineMarker.EarthGolem, 120, 50)));
	}

	static Challenge Challenge(string name, Season season, int id, TextMarker title, TextMarker info, TextMarker weakness, int levelForXP, params Wave[] waves)
	{
		var challenge = So<Challenge>(name).Set("season", season).Set("challengeId", id).Set("challengeName", title)
			.Set("challengeInfo", info).Set("weaknessInfo", weakness).Set("levelForXP", levelForXP).Set("waves", waves);
		EngineHost.RegisterAsset("Challenges/" + name, challenge);
		return challenge;
	}

	static Wave Wave(params WaveSpawn[] spawns) => new Wave().Set("spawns", spawns);

	static WaveSpawn Spawn(MachineMarker kind, int angle, int distance) =>
		new WaveSpawn().Set("enemyPrefab", EnemyPrefab(kind)).Set("placementAngle", angle).Set("placementDistance", distance);
}
