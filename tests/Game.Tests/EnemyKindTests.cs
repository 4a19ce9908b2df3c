using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The ordinary enemy kinds in the Arena against the player, and a later season's challenge from the board to its reward.</summary>
public class EnemyKindTests : IDisposable
{
	readonly System.IO.TextWriter console = Console.Out;
	readonly StringWriter log = new StringWriter();

	public EnemyKindTests() => Console.SetOut(log);

	public void Dispose() => Console.SetOut(console);

	static void Run(params string[] commands)
	{
		foreach (var command in commands) HostRunner.Execute(command);
	}

	static string[] Screen() => HostRunner.Screen().Split('\n');

	/// <summary>A save at this season with its challenges up to `reach` open, loaded into the Lobby; the arena guard opens the board.</summary>
	void ToTheBoard(Season season, int reach)
	{
		HostRunner.Boot(StartTests.NewFolder(), log);
		Run("wait 1");
		SaveManager.Instance.CreateSave(0, out _);
		SaveManager.Instance._Saves[0].CurrentSeason = (int)season;
		SaveManager.Instance._Saves[0].ReachInSeason = reach;
		SaveManager.Instance.Load(0);
		GameManager.Instance.LoadGame();
		Run("wait 6", "hold W", "wait 1.2", "release W", "hold D", "wait 0.6", "release D", "wait 0.5", "press F", "wait 2", "press F", "wait 1");
	}

	/// <summary>From the pick through Loading (a key once the arrow shows) into the Arena and the announcer's line: the first wave.</summary>
	static void IntoTheArena() => Run("wait 9", "press Space", "wait 6", "press F", "wait 1", "press F", "wait 1");

	/// <summary>Hits every enemy in the arena until none is left (a hidden Venus takes none until it shows).</summary>
	/// <summary>Spring 1's waves become one enemy of this kind; the challenge is picked on the open board and the Arena entered.</summary>
	static Enemy AloneInTheArena(MachineMarker kind)
	{
		GameManager.StaticData.Challenges.Single(c => c.Season == Season.Spring && c.ChallengeId == 1).Waves = new[]
		{
			new Wave().Set("spawns", new[] { new WaveSpawn().Set("enemyPrefab", HostAssets.EnemyPrefab(kind)).Set("placementAngle", 90).Set("placementDistance", 30) }),
		};
		Run("click SpringButton", "wait 0.5", "click ChallengeButton(Clone)");
		IntoTheArena();
		return GameManager.Instance.EnemiesInArena.Single();
	}

	static void KillAll()
	{
		for (int i = 0; i < 200 && GameManager.Instance.EnemiesInArena.Count > 0; i++)
		{
			foreach (var enemy in GameManager.Instance.EnemiesInArena.ToList()) enemy.TakeDamage(10, new[] { SpellElement.Fire });
			Run("wait 0.25");
		}
	}

	public static TheoryData<MachineMarker> Kinds => new()
	{
		MachineMarker.EarthGolem, MachineMarker.ArcaneOrb, MachineMarker.BloodSlime, MachineMarker.FireImp, MachineMarker.EarthImp,
		MachineMarker.Skeleton, MachineMarker.BloodHound, MachineMarker.EarthSlime, MachineMarker.PolarChameleon, MachineMarker.Bluecap,
		MachineMarker.FlameServant1, MachineMarker.FlameServant2, MachineMarker.FlameServant3, MachineMarker.Surtr, MachineMarker.Gullinbursti,
		MachineMarker.FafnirianDragon, MachineMarker.CoralTrickster, MachineMarker.YoungHafgufa, MachineMarker.CoilEel, MachineMarker.Medusozoa,
		MachineMarker.RedMistRaven, MachineMarker.GhoulTree, MachineMarker.WildHunt, MachineMarker.Jotunn, MachineMarker.Catoblepas,
		MachineMarker.Graven, MachineMarker.Venus,
	};

	[Theory, MemberData(nameof(Kinds))]
	public void EachKindInTheArenaGoesAtThePlayerAndDiesToDamage(MachineMarker kind)
	{
		ToTheBoard(Season.Spring, 1);
		var enemy = AloneInTheArena(kind);
		Assert.Equal(kind, enemy.TargetMachine);
		Assert.Contains(Screen(), l => l.StartsWith("object " + enemy.name + " at") && l.EndsWith($"health {enemy.MaxHealth}/{enemy.MaxHealth}"));

		var from = enemy.transform.position;
		var moved = false;
		for (int i = 0; i < 40; i++)
		{
			Run("wait 0.25");
			moved |= Vector2.Distance(from, enemy.transform.position) > 1;
		}
		Assert.True(moved || GameManager.Player.CurrentHealth < 150, "neither moved nor hurt the player");
		if (kind == MachineMarker.CoralTrickster) Assert.True(GameManager.Player.CurrentHealth < 150, "its cloud's poison did not hurt"); // it only poisons

		KillAll();
		Run("wait 2");
		Assert.False(enemy.gameObject.activeSelf);
		Assert.True(GameManager.Player.PlayerUI.RewardPanel.activeSelf);
		var arena = log.ToString();
		Assert.DoesNotContain("Exception", arena[arena.IndexOf("scene loaded: Arena")..]);
	}

	/// <summary>An earth slime held while it spits, as the lightning lion's grab holds it, for longer than the spit lasts.</summary>
	[Fact]
	public void ASlimeHeldPastTheEndOfItsSpitGoesBackToMovingOnceFree()
	{
		ToTheBoard(Season.Spring, 1);
		HostAssets.Enemies.Single(k => k.Mark == MachineMarker.EarthSlime).Controller.AllowedStates.OfType<EnemySlimeSpitActivator>().Single().Set("chance", 0f); // it spits only when told below
		var slime = AloneInTheArena(MachineMarker.EarthSlime);
		Assert.True(slime.MachineInstance.ChangeState(EnemySlimeSpit.Instance, slime)); // as its activator does: a spit of 1 s
		slime.ImmobilizedTimer = 1.5f; // as CharybdisGrap leaves it
		Run("wait 3");
		Assert.NotSame(EnemySlimeSpit.Instance, slime.ActiveState);
	}

	/// <summary>A coral trickster's cloud that never poisoned the player runs out while another cloud's poison is on.</summary>
	[Fact]
	public void AnotherCloudRunningOutLeavesThePoisonToRunItsTicksAndTakeItsMarkerAway()
	{
		ToTheBoard(Season.Spring, 1);
		Run("press Escape", "wait 1"); // the board closed
		var cloud = HostAssets.Enemies.Single(k => k.Mark == MachineMarker.CoralTrickster).Controller.AllowedStates.OfType<PoisonShroomAttack>().Single().Get<PoisonPlayer>("shroom");
		var at = GameManager.Player.transform.position;
		UnityEngine.Object.Instantiate(cloud).transform.position = at + Vector3.right * 5; // out of reach: it runs out 10.5 s later
		Run("wait 8");
		UnityEngine.Object.Instantiate(cloud).transform.position = at; // as PoisonShroomAttack drops it
		Run("wait 5.5");
		Assert.Equal(126, GameManager.Player.CurrentHealth); // ticks of 8 at 0.9 s, each other one within the last hit's second of invincibility
		Assert.DoesNotContain(Screen(), l => l.StartsWith("object PlayerPoisoned"));
	}

	[Fact]
	public void BloodsThirdChallengeRavensCircleTheGhoulTreeThenHuntThePlayerAndTheRewardShows()
	{
		ToTheBoard(Season.Blood, 3);
		Run("click BloodButton", "wait 0.5");
		Assert.Equal(new[] { "Blood1", "Blood2", "Blood3" }, Screen().Where(l => l.Contains("ChallengeButton(Clone)/Name: ")).Select(l => l[(l.LastIndexOf(' ') + 1)..]));
		Run("pad DPadDown", "pad DPadDown", "pad DPadDown", "pad Action1"); // as README's example picks it
		IntoTheArena();
		var tree = GameManager.Instance.EnemiesInArena.Single(e => e.TargetMachine == MachineMarker.GhoulTree);
		var ravens = GameManager.Instance.EnemiesInArena.Where(e => e.TargetMachine == MachineMarker.RedMistRaven).ToList();
		Assert.Equal(2, ravens.Count);
		Assert.Contains(Screen(), l => l.StartsWith("object RedMistRaven(Clone) at") && l.EndsWith("health 25/25"));

		var at = tree.transform.position;
		for (int i = 0; i < 5; i++)
		{
			Run("wait 1");
			Assert.All(ravens, r => Assert.InRange(Vector2.Distance(r.transform.position, tree.transform.position), 1, 5));
		}
		Assert.Equal(at, tree.transform.position);
		for (int i = 0; i < 10 && GameManager.Player.CurrentHealth >= 150; i++) Run("wait 1"); // when the first hit lands varies from run to run (Random)
		Assert.True(GameManager.Player.CurrentHealth < 150);

		for (int i = 0; i < 40 && tree.CurrentHealth > 0; i++)
		{
			tree.TakeDamage(10, new[] { SpellElement.Fire });
			Run("wait 0.25");
		}
		Run("wait 3");
		Assert.All(ravens, r => Assert.True(Vector2.Distance(r.transform.position, GameManager.Player.transform.position) < 4));
		KillAll();
		Run("wait 3");
		Assert.Contains("text PlayerUI(Clone)/RewardUI/RewardPanel/ChallengeName: Challenge Blood3", Screen());
		var arena = log.ToString();
		Assert.DoesNotContain("Exception", arena[arena.IndexOf("scene loaded: Loading")..]); // the aim indicator the pad left despawns itself in Loading
	}
}
