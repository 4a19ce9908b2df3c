/*
 * Builds the challenge assets, each with its season, its index within the season, its text
 * markers, its XP level and its waves, and registers each under "Challenges/" plus its name.
 * Challenges makes Spring's first two challenges. SeasonChallenges then makes Spring's 3 and 4 and
 * challenges 1 to 4 of every other season, and ends by calling BossChallenges for each season's
 * fifth. A wave is a list of spawns, and each spawn names an enemy prefab, an angle and a distance
 * from the arena's middle. The spell a challenge rewards is set on the returned challenge after
 * Challenge has made and registered it.
 */
using UnityEngine;

/// <summary>
/// The challenges under Resources "Challenges", read once by GameManager.Awake (StaticData): registered by the
/// MasterScene builder, after the enemy kinds their waves spawn and the spells they reward.
/// </summary>
static partial class HostAssets
{
	/// <summary>
	/// This single call registers every challenge, boss challenges included, because
	/// SeasonChallenges ends with BossChallenges. Spawn and SpellItem look up enemy prefabs and
	/// spell items while it runs, so those must exist before it is called.
	/// </summary>
	public static void Challenges()
	{
		// Spring's first challenge: one earth golem straight above the arena's middle; it teaches Magma Shot.
		Challenge("Spring1", Season.Spring, 1, TextMarker.Spring1, TextMarker.ChallengeInfoSpring1, TextMarker.ChallengeInfoSpring1Weakness, 2,
			Wave(Spawn(MachineMarker.EarthGolem, 90, 50))).Set("spellToUnlock", Resources.Load<Spell>("Items/Spells/MagmaShot"));
		// Spring's second: locked until the first is done.
		Challenge("Spring2", Season.Spring, 2, TextMarker.Spring2, TextMarker.ChallengeInfoSpring2, TextMarker.ChallengeInfoSpring2Weakness, 3,
			Wave(Spawn(MachineMarker.EarthGolem, 60, 50), Spawn(MachineMarker.EarthGolem, 120, 50))).Set("spellToUnlock", SpellItem("EarthSpikes"));
		SeasonChallenges();
	}

	/// <summary>
	/// Each season's challenges 1 to 4 after Spring's first two, with the season's kinds: Spring earth, Summer fire, Fall
	/// the sea's and the arcane orb, Winter frost, Blood the rest; each teaches a spell of its season when no other spell
	/// is left to learn. A season's text markers cover challenges 1 and 2 (Blood's its first), so the later ones show the
	/// last. Kinds that lean on one another meet: the ravens circle a ghoul tree in its wave; Surtr summons the first flame
	/// servant, so a wave of them comes first and the Prewarmer warms the servants that his summons take from the pool.
	/// </summary>
	static void SeasonChallenges()
	{
		// The id argument is the index within the season, and the number after the markers is
		// levelForXP. Spring runs 2 to 5, Summer 6 to 9, Fall 10 to 13, Winter 18 to 24 in steps
		// of two, and Blood 28 to 34. Angles 45 and 135 at distance 50 place the two slimes evenly
		// on either side of the straight-above spot that Spring1 uses.
		Challenge("Spring3", Season.Spring, 3, TextMarker.Spring3, TextMarker.ChallengeInfoSpring2, TextMarker.ChallengeInfoSpring2Weakness, 4,
			Wave(Spawn(MachineMarker.EarthSlime, 45, 50), Spawn(MachineMarker.EarthSlime, 135, 50)),
			Wave(Spawn(MachineMarker.EarthImp, 90, 50), Spawn(MachineMarker.EarthGolem, 0, 40))).Set("spellToUnlock", SpellItem("StoneBarrage"));
		Challenge("Spring4", Season.Spring, 4, TextMarker.Spring4, TextMarker.ChallengeInfoSpring2, TextMarker.ChallengeInfoSpring2Weakness, 5,
			Wave(Spawn(MachineMarker.Venus, 90, 40), Spawn(MachineMarker.EarthImp, 180, 50)),
			Wave(Spawn(MachineMarker.Venus, 30, 40), Spawn(MachineMarker.EarthSlime, 150, 50), Spawn(MachineMarker.EarthGolem, 90, 50))).Set("spellToUnlock", SpellItem("EarthSpikes"));

		Challenge("Summer1", Season.Summer, 1, TextMarker.Summer1, TextMarker.ChallengeInfoSummer1, TextMarker.ChallengeInfoSummer1Weakness, 6,
			Wave(Spawn(MachineMarker.FlameServant1, 60, 50), Spawn(MachineMarker.FlameServant1, 120, 50)),
			Wave(Spawn(MachineMarker.FlameServant2, 90, 50))).Set("spellToUnlock", SpellItem("Meteor"));
		Challenge("Summer2", Season.Summer, 2, TextMarker.Summer2, TextMarker.ChallengeInfoSummer2, TextMarker.ChallengeInfoSummer2Weakness, 7,
			Wave(Spawn(MachineMarker.FireImp, 90, 50), Spawn(MachineMarker.FlameServant3, 0, 40)),
			Wave(Spawn(MachineMarker.Gullinbursti, 90, 50))).Set("spellToUnlock", SpellItem("FlameDash"));
		Challenge("Summer3", Season.Summer, 3, TextMarker.Summer3, TextMarker.ChallengeInfoSummer2, TextMarker.ChallengeInfoSummer2Weakness, 8,
			Wave(Spawn(MachineMarker.FafnirianDragon, 90, 50), Spawn(MachineMarker.FlameServant2, 0, 40))).Set("spellToUnlock", SpellItem("Firenova"));
		// This is the only three-wave challenge here. Waves keep the order they are passed in, so
		// the servants' wave comes before Surtr's, and the boar and the dragon come last.
		Challenge("Summer4", Season.Summer, 4, TextMarker.Summer4, TextMarker.ChallengeInfoSummer2, TextMarker.ChallengeInfoSummer2Weakness, 9,
			Wave(Spawn(MachineMarker.FlameServant1, 60, 50), Spawn(MachineMarker.FlameServant1, 120, 50), Spawn(MachineMarker.FlameServant3, 180, 40)),
			Wave(Spawn(MachineMarker.Surtr, 90, 50)),
			Wave(Spawn(MachineMarker.Gullinbursti, 45, 50), Spawn(MachineMarker.FafnirianDragon, 135, 50))).Set("spellToUnlock", SpellItem("MagmaShot"));

		Challenge("Fall1", Season.Fall, 1, TextMarker.Fall1, TextMarker.ChallengeInfoFall1, TextMarker.ChallengeInfoFall1Weakness, 10,
			Wave(Spawn(MachineMarker.CoralTrickster, 60, 50), Spawn(MachineMarker.CoralTrickster, 120, 50)),
			Wave(Spawn(MachineMarker.ArcaneOrb, 90, 50))).Set("spellToUnlock", SpellItem("Lightningstrike"));
		Challenge("Fall2", Season.Fall, 2, TextMarker.Fall2, TextMarker.ChallengeInfoFall2, TextMarker.ChallengeInfoFall2Weakness, 11,
			Wave(Spawn(MachineMarker.CoilEel, 90, 50)),
			Wave(Spawn(MachineMarker.Medusozoa, 60, 50), Spawn(MachineMarker.ArcaneOrb, 120, 50))).Set("spellToUnlock", SpellItem("Lightningstrike"));
		// Distance 30 brings the two young hafgufas nearer the middle than the usual 50, and
		// angles 0 and 180 put them on opposite sides.
		Challenge("Fall3", Season.Fall, 3, TextMarker.Fall3, TextMarker.ChallengeInfoFall2, TextMarker.ChallengeInfoFall2Weakness, 12,
			Wave(Spawn(MachineMarker.YoungHafgufa, 0, 30), Spawn(MachineMarker.YoungHafgufa, 180, 30)),
			Wave(Spawn(MachineMarker.CoralTrickster, 60, 50), Spawn(MachineMarker.CoilEel, 120, 50))).Set("spellToUnlock", SpellItem("Lightningstrike"));
		Challenge("Fall4", Season.Fall, 4, TextMarker.Fall4, TextMarker.ChallengeInfoFall2, TextMarker.ChallengeInfoFall2Weakness, 13,
			Wave(Spawn(MachineMarker.Medusozoa, 60, 50), Spawn(MachineMarker.YoungHafgufa, 180, 30)),
			Wave(Spawn(MachineMarker.CoilEel, 90, 50), Spawn(MachineMarker.ArcaneOrb, 30, 50), Spawn(MachineMarker.CoralTrickster, 150, 50))).Set("spellToUnlock", SpellItem("Lightningstrike"));

		Challenge("Winter1", Season.Winter, 1, TextMarker.Winter1, TextMarker.ChallengeInfoWinter1, TextMarker.ChallengeInfoWinter1Weakness, 18,
			Wave(Spawn(MachineMarker.Bluecap, 60, 50), Spawn(MachineMarker.Bluecap, 120, 50)),
			Wave(Spawn(MachineMarker.PolarChameleon, 90, 50))).Set("spellToUnlock", SpellItem("IceShards"));
		Challenge("Winter2", Season.Winter, 2, TextMarker.Winter2, TextMarker.ChallengeInfoWinter2, TextMarker.ChallengeInfoWinter2Weakness, 20,
			Wave(Spawn(MachineMarker.Catoblepas, 90, 50)),
			Wave(Spawn(MachineMarker.Bluecap, 60, 50), Spawn(MachineMarker.PolarChameleon, 120, 50))).Set("spellToUnlock", SpellItem("HailStorm"));
		Challenge("Winter3", Season.Winter, 3, TextMarker.Winter3, TextMarker.ChallengeInfoWinter2, TextMarker.ChallengeInfoWinter2Weakness, 22,
			Wave(Spawn(MachineMarker.Jotunn, 90, 50)),
			Wave(Spawn(MachineMarker.PolarChameleon, 60, 50), Spawn(MachineMarker.PolarChameleon, 120, 50))).Set("spellToUnlock", SpellItem("WinterFlame"));
		Challenge("Winter4", Season.Winter, 4, TextMarker.Winter4, TextMarker.ChallengeInfoWinter2, TextMarker.ChallengeInfoWinter2Weakness, 24,
			Wave(Spawn(MachineMarker.Jotunn, 90, 50), Spawn(MachineMarker.Bluecap, 0, 40)),
			Wave(Spawn(MachineMarker.Catoblepas, 60, 50), Spawn(MachineMarker.PolarChameleon, 120, 50))).Set("spellToUnlock", SpellItem("FrostShield"));

		Challenge("Blood1", Season.Blood, 1, TextMarker.Blood1, TextMarker.ChallengeInfoBlood1, TextMarker.ChallengeInfoBlood1Weakness, 28,
			Wave(Spawn(MachineMarker.Skeleton, 60, 50), Spawn(MachineMarker.Skeleton, 120, 50)),
			Wave(Spawn(MachineMarker.BloodHound, 45, 50), Spawn(MachineMarker.BloodHound, 135, 50))).Set("spellToUnlock", SpellItem("BloodDart"));
		Challenge("Blood2", Season.Blood, 2, TextMarker.Blood2, TextMarker.ChallengeInfoBlood1, TextMarker.ChallengeInfoBlood1Weakness, 30,
			Wave(Spawn(MachineMarker.BloodSlime, 60, 50), Spawn(MachineMarker.Skeleton, 120, 50)),
			Wave(Spawn(MachineMarker.WildHunt, 90, 50))).Set("spellToUnlock", SpellItem("BloodBoil"));
		// Blood3's only wave places the ghoul tree nearer the middle, at 30, than the two ravens
		// at 50, which flank it at 60 and 120 degrees.
		Challenge("Blood3", Season.Blood, 3, TextMarker.Blood3, TextMarker.ChallengeInfoBlood1, TextMarker.ChallengeInfoBlood1Weakness, 32,
			Wave(Spawn(MachineMarker.GhoulTree, 90, 30), Spawn(MachineMarker.RedMistRaven, 60, 50), Spawn(MachineMarker.RedMistRaven, 120, 50))).Set("spellToUnlock", SpellItem("BloodDart"));
		Challenge("Blood4", Season.Blood, 4, TextMarker.Blood4, TextMarker.ChallengeInfoBlood1, TextMarker.ChallengeInfoBlood1Weakness, 34,
			Wave(Spawn(MachineMarker.Graven, 60, 50), Spawn(MachineMarker.BloodHound, 120, 50)),
			Wave(Spawn(MachineMarker.GhoulTree, 90, 30), Spawn(MachineMarker.RedMistRaven, 45, 50), Spawn(MachineMarker.WildHunt, 180, 40))).Set("spellToUnlock", SpellItem("BloodBoil"));
		// Boss challenges are registered last, after every ordinary one. BossChallenges loads the
		// arch spell items by name, so those must be registered before this call.
		BossChallenges();
	}

	/// <summary>
	/// Creates the challenge object named after its asset and registers it under "Challenges/" plus
	/// that name. The challenge is returned so that callers can chain spellToUnlock, or the boss
	/// fields, onto it.
	/// </summary>
	static Challenge Challenge(string name, Season season, int id, TextMarker title, TextMarker info, TextMarker weakness, int levelForXP, params Wave[] waves)
	{
		var challenge = So<Challenge>(name).Set("season", season).Set("challengeId", id).Set("challengeName", title)
			.Set("challengeInfo", info).Set("weaknessInfo", weakness).Set("levelForXP", levelForXP).Set("waves", waves);
		EngineHost.RegisterAsset("Challenges/" + name, challenge);
		return challenge;
	}

	/// <summary>
	/// Loads the spell item by its name under "Items/Spells". Resources.Load gives null when no
	/// asset is found at that path, so a misspelled name sets spellToUnlock to null.
	/// </summary>
	static Spell SpellItem(string name) => Resources.Load<Spell>("Items/Spells/" + name);

	/// <summary>
	/// The spawns keep the order they are given in. A call with no arguments makes a wave with an
	/// empty spawn array.
	/// </summary>
	static Wave Wave(params WaveSpawn[] spawns) => new Wave().Set("spawns", spawns);

	/// <summary>
	/// The angle is measured around the arena's middle, with 90 straight above it as Spring1's
	/// spawn shows, and the distance is how far out the enemy appears. EnemyPrefab resolves the
	/// kind's prefab while the challenges are being built.
	/// </summary>
	static WaveSpawn Spawn(MachineMarker kind, int angle, int distance) =>
		new WaveSpawn().Set("enemyPrefab", EnemyPrefab(kind)).Set("placementAngle", angle).Set("placementDistance", distance);
}
