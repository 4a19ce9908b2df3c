/*
 * Tests the ally state machine on a rock golem in an Arena scene built by the Arena method.
 * SummonGolem boots the host, sets the spawn stats for the golem's spell and registers that
 * builder. It then moves the game into Arena and returns the Ally found there. The builder gives
 * the controller its allowed states, including a PulseState that records each call made on it. It
 * also marks the machine and the golem with the same marker. The constructor sends console output
 * to log and Dispose restores it, so each test can end by asserting no "Exception" was printed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Test-only additive state: records the calls the machine makes on it.</summary>
public class PulseState : AllyStates, IAdditiveState<Ally>
{
	/// <summary>
	/// Calls in arrival order; the first test compares the whole list.
	/// </summary>
	public readonly List<string> Calls = new List<string>();
	public override void Enter(Ally user) => Calls.Add("enter");
	public override void Execute(Ally user) => Calls.Add("execute");
	public override void Exit(Ally user) => Calls.Add("exit");
	/// <summary>
	/// Always true, so this state never holds back its own deactivation.
	/// </summary>
	public override bool IsReadyToExit(Ally user, State targetState) => true;
	public override void SetStateType() => StateType = typeof(PulseState);
	public override void SetStateName() => StateName = "Pulse";
	/// <summary>
	/// Hands back this object, the one the test keeps in pulse.
	/// </summary>
	public override State SetStateInstance() => this;
}

public class StateMachineTests : IDisposable
{
	/// <summary>
	/// Expected while spawn or slam roots the golem: position and rotation frozen.
	/// </summary>
	const RigidbodyConstraints2D Rooted = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
	/// <summary>
	/// Used for the spawn stats, the SpawnSpellObject and the Ally alike, so all three name the
	/// same spell.
	/// </summary>
	const SpellEnum GolemSpell = SpellEnum.StoneBarrage;
	/// <summary>
	/// Captured before the constructor replaces Console.Out, so Dispose can put it back.
	/// </summary>
	readonly System.IO.TextWriter console = Console.Out;
	readonly System.IO.StringWriter log = new System.IO.StringWriter();
	PulseState pulse;

	public StateMachineTests() => Console.SetOut(log);

	public void Dispose() => Console.SetOut(console);

	/// <summary>Boots, then goes (as the game does) to an arena that holds a rock golem, its machine and its state assets.</summary>
	Ally SummonGolem()
	{
		HostRunner.Boot(StartTests.NewFolder(), log);
		EngineHost.Step();
		// The asserts reflect these stats: moveSpeed 2 is the AIPath speed once moving, and
		// attackTimer 1 is the AttackTimer after the slam enters.
		SpellInfoManager.Instance.Set("spawnStats", new List<SpawnSpellObjectStats> { new SpawnSpellObjectStats().Set("spell", GolemSpell).Set("health", 200).Set("aliveTime", 60f).Set("moveSpeed", 2f)
			.Set("moveAccel", 10f).Set("attackTimer", 1f).Set("attackDamageDelayTime", 0.5f).Set("deathAnimationTime", 1f) });
		// The builder is registered under the name before the transition asks for that scene.
		EngineHost.RegisterScene("Arena", Arena);
		GameManager.Instance.SceneTransition("Arena", false);
		EngineHost.Step();
		// Index 1 because MasterScene stays loaded first, as the screen dumps show with
		// "MasterScene Arena*".
		Assert.Equal("Arena", SceneManager.GetSceneAt(1).name);
		return UnityEngine.Object.FindObjectOfType<Ally>();
	}

	void Arena()
	{
		var spawnFade = Build.Prefab("EnemySpawnFade");
		spawnFade.AddComponent<Animator>();
		var timer = Build.Prefab("AllyTimerBar");
		var timerBar = timer.AddComponent<AllyTimerBar>().Set("timerBar", timer.AddComponent<RectTransform>());
		var bar = Build.Prefab("AllyHealthBar");
		var fill = bar.Child("Fill");
		fill.AddComponent<CanvasGroup>();
		var healthBar = bar.AddComponent<EnemyHealthBar>().Set("healthBar", fill.AddComponent<RectTransform>())
			.Set("foregroundImage", bar.Child("Foreground").AddComponent<CanvasGroup>()).Set("allyTimerPrefab", timerBar);

		// The field pulse is assigned inline here, so the tests can read the Calls of the very
		// instance placed in the list.
		var controller = ScriptableObject.CreateInstance<RockGolemController>().Set("allowedStates", new List<State>
		{
			ScriptableObject.CreateInstance<AlllySpawn>().Set("immobalizedTime", 0.5f)
				.Set("enemySpawnPrefab", spawnFade.AddComponent<EnemySpawnFade>().Set("targetSprite", spawnFade.AddComponent<SpriteRenderer>())),
			ScriptableObject.CreateInstance<AllyMove>(),
			ScriptableObject.CreateInstance<AllyTargeting>(),
			ScriptableObject.CreateInstance<RockGolemSlam>(),
			ScriptableObject.CreateInstance<AllyDeath>(),
			(pulse = ScriptableObject.CreateInstance<PulseState>()),
		});
		// The EarthGolem marker matches the golem's targetMachine set below.
		new GameObject("AllyMachines").AddComponent<AllyMachine>().Set("controller", controller).Set("myMark", MachineMarker.EarthGolem);

		var golem = new GameObject("RockGolem");
		golem.transform.position = new Vector3(3, 0, 0);
		var sprite = golem.AddComponent<SpriteRenderer>();
		golem.AddComponent<Rigidbody2D>().gravityScale = 0;
		golem.AddComponent<CapsuleCollider2D>();
		golem.AddComponent<Animator>();
		golem.AddComponent<Character>();
		golem.AddComponent<Health>();
		golem.AddComponent<AIPath>();
		golem.AddComponent<FadeIn>().Set("targetSprite", sprite);
		var fadeOut = golem.AddComponent<FadeOut>().Set("targetSprite", sprite);
		fadeOut.enabled = false;
		golem.AddComponent<SpawnSpellObject>().Set("spell", GolemSpell);
		golem.AddComponent<Ally>().Set("targetMachine", MachineMarker.EarthGolem).Set("spell", GolemSpell)
			.Set("healthbarPrefab", healthBar).Set("spriteRenderer", sprite).Set("FadeOut", fadeOut);
	}

	[Fact]
	public void SummonedGolemHoldsWhileSpawningThenMovesAndRunsItsAdditiveStatesEachFrame()
	{
		var golem = SummonGolem();
		var machine = golem.MachineInstance;

		// As the summon spell does on spawn.
		Assert.True(machine.ChangeState<AlllySpawn>(golem));
		EngineHost.Step();
		Assert.Equal(Rooted, golem.RigidBody2D.constraints);
		// Still immobilized: the spawn state is not ready to exit.
		Assert.False(machine.ChangeState<AllyMove>(golem));
		Assert.Same(AlllySpawn.Instance, golem.ActiveState);

		// Half a second, the spawn's immobalizedTime, after which the pending move goes through.
		EngineHost.RunFor(0.5f);
		// The spawn's Exit freed the position, the move's Enter started the pathing, targeting runs beside it.
		Assert.Same(AllyMove.Instance, golem.ActiveState);
		Assert.Equal(RigidbodyConstraints2D.FreezeRotation, golem.RigidBody2D.constraints);
		var path = golem.GetComponent<AIPath>();
		Assert.True(path.canMove);
		Assert.Equal(2f, path.speed);
		Assert.True(golem.AdditiveStates[AllyTargeting.Instance]);
		Assert.True(golem.CanAttack);

		machine.ActivateAdditiveState<PulseState>(golem);
		// Five Execute calls arrive in 5/60 s, one per 1/60 s step of the host.
		EngineHost.RunFor(5 / 60f);
		machine.DeactivateAdditiveState<PulseState>(golem);
		EngineHost.RunFor(5 / 60f);
		// One enter, five executes while active, one exit, and nothing during the second 5/60 s
		// after deactivation.
		Assert.Equal(new[] { "enter" }.Concat(Enumerable.Repeat("execute", 5)).Append("exit"), pulse.Calls);
		// Deactivating Pulse leaves targeting on and the active state unchanged.
		Assert.True(golem.AdditiveStates[AllyTargeting.Instance]);
		Assert.Same(AllyMove.Instance, golem.ActiveState);
		Assert.DoesNotContain("Exception", log.ToString());
	}

	[Fact]
	public void AttackFindsTheGolemSlamAndTheSlamLetsOnlyDeathInterruptIt()
	{
		var golem = SummonGolem();
		var machine = golem.MachineInstance;
		machine.ChangeState<AlllySpawn>(golem);
		// Zeroing the timer lets the spawn state exit at once, unlike the first test, which had to
		// wait 0.5 s.
		golem.ImmobilizedTimer = 0;

		// The slam is registered as the golem's AllyAttack; the spawn's Exit runs before the slam's Enter roots it.
		Assert.True(machine.ChangeState<AllyAttack>(golem));
		Assert.Same(RockGolemSlam.Instance, golem.ActiveState);
		Assert.Equal(Rooted, golem.RigidBody2D.constraints);
		// The slam's Enter takes the stat attackTimer of 1.
		Assert.Equal(1f, golem.AttackTimer);

		// Mid-swing the slam holds against a move, but the target state reaches its gate: death goes through.
		Assert.False(machine.ChangeState<AllyMove>(golem));
		Assert.Same(RockGolemSlam.Instance, golem.ActiveState);
		Assert.True(machine.ChangeState<AllyDeath>(golem));
		Assert.Same(AllyDeath.Instance, golem.ActiveState);
		// Death freezes everything, replacing the slam's position-and-rotation root.
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, golem.RigidBody2D.constraints);
		Assert.True(golem.CanAttack);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}
