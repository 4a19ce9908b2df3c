/*
 * Drives the game through the host runner's text commands (holds, presses, clicks and waits) and
 * checks the screen listing and the scene log to test the Arena loop: a challenge picked from the
 * guard's board, its waves, the reward panel, the next season and the RewardRoom teleporter.
 * IntoTheLobby boots and loads a new save, and TalkToTheGuard then PickTheSpringChallenge walk the
 * player into the Arena. Tests change the static challenge data between those calls, before the
 * Arena reads it. Screen splits the host's screen text into lines, so tests can match whole lines.
 */
using System.Globalization;
using System.Linq;
using UnityEngine;
using Xunit;

public class ArenaTests
{
	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	static string[] Screen() => HostRunner.Screen().Split('\n');

	/// <summary>
	/// Single throws unless exactly one Spring challenge has this id. Tests assign to the returned
	/// object, so they change the static data the Arena later reads.
	/// </summary>
	static Challenge Spring(int id) => GameManager.StaticData.Challenges.Single(c => c.Season == Season.Spring && c.ChallengeId == id);

	/// <summary>A slot's new save (Spring, its first challenge to do) loaded into the Lobby; the output so far.</summary>
	static System.IO.StringWriter IntoTheLobby(string folder)
	{
		var output = new System.IO.StringWriter();
		HostRunner.Boot(folder, output);
		Run("wait 1");
		// CreateSave followed by Load puts slot 0 in use. LoadGame then enters the Lobby, and the
		// six-second wait lets that load finish.
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6");
		return output;
	}

	/// <summary>Up to the arena guard and through its line: the challenge board slides in.</summary>
	internal static void TalkToTheGuard() => Run("hold W", "wait 1.2", "release W", "hold D", "wait 0.6", "release D", "wait 0.5", "press F", "wait 2", "press F", "wait 1");

	/// <summary>From the board's pick through Loading (a key when the arrow shows) into the Arena and the announcer's line.</summary>
	internal static void PickTheSpringChallenge() => Run("click SpringButton", "wait 0.5", "click ChallengeButton(Clone)", "wait 9", "press Space", "wait 6", "press F", "wait 1", "press F", "wait 1");

	/// <summary>
	/// 1000 is far above the 30 health the golems show in the first test, so one call kills any of
	/// them.
	/// </summary>
	static void Kill(Enemy enemy) => enemy.TakeDamage(1000, new[] { SpellElement.Fire });

	[Fact]
	public void AChallengeFromTheBoardGoesThroughTheArenaToTheRewardRoomAndBackToTheLobby()
	{
		var folder = StartTests.NewFolder();
		var output = new System.IO.StringWriter();
		HostRunner.Boot(folder, output);
		// From the title screen, Space and then clicks start a new game in slot 0 at
		// NormalButton's setting.
		Run("wait 3", "press Space", "wait 3", "click NewGameButton", "wait 1", "click Slot0", "click NormalButton", "wait 2");
		// Nine F presses, then a click on NoTutButton, carry the new save into the Lobby, where
		// TalkToTheGuard starts.
		Run(Enumerable.Repeat("press F", 9).Concat(new[] { "click NoTutButton", "wait 6" }).ToArray());
		TalkToTheGuard();
		// The board lists no challenge buttons for a season the save has not reached.
		Run("click SummerButton", "wait 0.5"); // a season not reached: nothing
		Assert.DoesNotContain(Screen(), l => l.Contains("ChallengeButton(Clone)"));
		Run("click SpringButton", "wait 0.5");
		// Only the first challenge: the second is locked until the first is done.
		Assert.Equal("text ChallengeBoard/Panel/ButtonContainer/ChallengeButton(Clone)/Name: Spring1", Screen().Single(l => l.Contains("ChallengeButton(Clone)")));

		Run("click ChallengeButton(Clone)", "wait 9");
		Assert.Contains("scene loaded: Loading", output.ToString());
		Assert.Contains(Screen(), l => l.StartsWith("text LoadingCanvas/Hint: "));
		Run("press Space", "wait 6", "press F", "wait 1", "press F", "wait 1");
		Assert.Equal("scenes: MasterScene Arena*", Screen()[0]);
		Assert.Contains(Screen(), l => l.StartsWith("object LandWight(Clone) at") && l.EndsWith("health 30/30"));

		// The golem walks down to the player and hits it.
		var golem = Object.FindObjectOfType<Enemy>();
		// The golem's start height is kept so the six-second wait can show it came more than 5
		// units down. Player health below 150 shows it landed a hit.
		var from = golem.transform.position.y;
		Run("wait 6");
		Assert.True(golem.transform.position.y < from - 5);
		Assert.True(GameManager.Player.CurrentHealth < 150);

		// Fireballs at it until it dies.
		var at = golem.transform.position;
		// InvariantCulture makes the mouse command use a dot decimal separator on any machine
		// culture. One fireball leaves health between 1 and 29, so the golem is hurt but alive.
		Run(string.Format(CultureInfo.InvariantCulture, "mouse {0} {1}", at.x, at.y), "press Mouse0", "wait 0.7");
		Assert.InRange(golem.CurrentHealth, 1, 29);
		Run("press Mouse0", "wait 0.7", "press Mouse0", "wait 0.7", "press Mouse0", "wait 5");
		Assert.DoesNotContain(Screen(), l => l.StartsWith("object LandWight"));
		var panel = Screen();
		Assert.Contains("text PlayerUI(Clone)/RewardUI/RewardPanel/ChallengeName: Challenge - Spring1", panel);
		Assert.Contains(panel, l => l.StartsWith("text PlayerUI(Clone)/RewardUI/RewardPanel/ExpGained: ") && l.Contains("XP gained"));
		var spell = GameManager.Instance.RewardSpell;
		Assert.Contains("text PlayerUI(Clone)/RewardUI/RewardPanel/SpellName: Spell learned - " + spell.ItemName + "\\n" + spell.Description, panel);

		Run("click CloseButton", "wait 1");
		Assert.DoesNotContain(Screen(), l => l.Contains("RewardPanel"));
		Run("hold S", "wait 3", "release S", "wait 3");
		Assert.Equal("scenes: MasterScene RewardRoom*", Screen()[0]);
		Run("hold W", "wait 2", "release W", "click LobbyButton", "wait 6");
		Assert.EndsWith("scene loaded: Lobby", output.ToString().TrimEnd());

		// Booting the same folder again reads the save back. This shows the reached challenge (2)
		// and the learned spell were written.
		HostRunner.Boot(folder, System.IO.TextWriter.Null);
		Run("wait 1");
		var save = SaveManager.Instance._Saves.Single();
		Assert.Equal(2, save.ReachInSeason);
		Assert.Contains(spell.ID, save.UnlockedSpells);
	}

	[Fact]
	public void WavesSpawnInOrderEachAfterTheLastIsDeadAndTheLastOneEndsTheChallenge()
	{
		IntoTheLobby(StartTests.NewFolder());
		// Spring 1 becomes two waves: one golem at angle 90, then two at 60 and 120, each 50 away.
		Spring(1).Waves = new[]
		{
			new Wave().Set("spawns", new[] { new WaveSpawn().Set("enemyPrefab", HostAssets.EnemyPrefab(MachineMarker.EarthGolem)).Set("placementAngle", 90).Set("placementDistance", 50) }),
			new Wave().Set("spawns", new[] { 60, 120 }.Select(a => new WaveSpawn().Set("enemyPrefab", HostAssets.EnemyPrefab(MachineMarker.EarthGolem)).Set("placementAngle", a).Set("placementDistance", 50)).ToArray()),
		};
		TalkToTheGuard();
		PickTheSpringChallenge();
		var waves = Object.FindObjectOfType<WaveController>();
		Assert.Equal(1, waves.NextWave);
		Kill(GameManager.Instance.EnemiesInArena.Single());
		Run("wait 1");
		// The first wave's end shows the completed text. No reward panel appears yet, because a
		// wave is left.
		Assert.Contains("text EnemyUICanvas(Clone)/WaveText(Clone): Wave 1 - 2 Completed", Screen());
		Assert.Empty(GameManager.Instance.EnemiesInArena);
		Assert.False(GameManager.Player.PlayerUI.RewardPanel.activeSelf);

		// The second wave spawns only after a further pause: NextWave reaches 2 with both golems
		// present.
		Run("wait 2");
		Assert.Equal(2, waves.NextWave);
		Assert.Equal(2, GameManager.Instance.EnemiesInArena.Count);
		Run("wait 1");
		Kill(GameManager.Instance.EnemiesInArena[0]);
		Run("wait 1");
		// Killing one of the two golems is not enough. Only the last death opens the reward panel
		// and removes the wave text.
		Assert.False(GameManager.Player.PlayerUI.RewardPanel.activeSelf);
		Kill(GameManager.Instance.EnemiesInArena.Single());
		Run("wait 1");
		Assert.True(GameManager.Player.PlayerUI.RewardPanel.activeSelf);
		Assert.DoesNotContain(Screen(), l => l.Contains("WaveText"));
	}

	[Fact]
	public void TheFifthChallengeOfASeasonOpensTheNextSeasonAndItsRewardIsGivenOnce()
	{
		IntoTheLobby(StartTests.NewFolder());
		var arch = HostAssets.So<ArchSpellItem>("TestArchSpell").Set("nameOfItem", TextMarker.MagmaShotName).Set("descriptionOfItem", TextMarker.MagmaShotDesc);
		// Spring 1 is renumbered as the fifth challenge, given one wave with no spawns set and an
		// arch spell to unlock. ReachInSeason 5 makes it the one the board offers.
		Spring(2).ChallengeId = 6;
		var fifth = Spring(1).Set("archSpellToUnlock", arch);
		fifth.ChallengeId = 5;
		fifth.Waves = new[] { new Wave() };
		SeasonManager.Instance.ReachInSeason = 5;
		// By a season's end the bar is full: the arch spell's slot comes after the four spells'.
		var fireball = SpellbarManager.Instance.SpellBar.ActiveSpells[0].Spell;
		for (int i = 0; i < 3; i++) SpellbarManager.Instance.SpellBar.AddActiveSpell(new SpellComposition(fireball, new Rune[4]));
		TalkToTheGuard();
		PickTheSpringChallenge();
		Run("wait 5");
		Assert.Contains("text PlayerUI(Clone)/RewardUI/RewardPanel/SpellName: Arch spell learned - Magma Shot\\nMagmaShotDesc", Screen());

		// Closing the panel moves the season to Summer and resets the reach to 1. It unlocks the
		// arch spell, returns the player to PlayerDefault and stores Summer in the active save.
		Run("click CloseButton", "wait 3");
		Assert.Equal(Season.Summer, SeasonManager.Instance.CurrentSeason);
		Assert.Equal(1, SeasonManager.Instance.ReachInSeason);
		Assert.True(arch.Unlocked);
		Assert.False(GameManager.Player.PlayerUI.RewardPanel.activeSelf);
		Assert.Equal(PlayerDefault.Instance, GameManager.Player.ActiveState);
		Assert.Equal(Season.Summer, (Season)SaveManager.Instance.ActiveSave.CurrentSeason);
	}

	/// <summary>At a season's start (a new save's Spring 1) the RewardRoom's teleporter, walked into, sends the player to the Lobby once, as its enter path sets it up.</summary>
	[Fact]
	public void TheTeleporterAtASeasonsStartSendsThePlayerToTheLobbyOnce()
	{
		var output = IntoTheLobby(StartTests.NewFolder());
		GameManager.Instance.SceneTransition("RewardRoom");
		// Walking up for two seconds reaches the teleporter. The player then holds a
		// PlayerTeleporterOut child, its animator is off and its timer is 5.5.
		Run("wait 3", "hold W", "wait 2");
		var player = GameManager.Player;
		Assert.Single(player.transform.Cast<Transform>(), t => t.name == "PlayerTeleporterOut(Clone)");
		Assert.False(player.Animator.enabled);
		Assert.Equal(5.5f, player.TeleportTimer);
		// After release and four more seconds, the log ends with the Lobby load, so the teleporter
		// sent the player there once.
		Run("release W", "wait 4");
		Assert.EndsWith("scene loaded: Lobby", output.ToString().TrimEnd());
	}
}
