using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

/// <summary>Test-only additive state: records the calls the machine makes on it.</summary>
public class PulseState : AllyStates, IAdditiveState<Ally>
{
	public readonly List<string> Calls = new List<string>();
	public override void Enter(Ally user) => Calls.Add("enter");
	public override void Execute(Ally user) => Calls.Add("execute");
	public override void Exit(Ally user) => Calls.Add("exit");
	public override bool IsReadyToExit(Ally user, State targetState) => true;
	public override void SetStateType() => StateType = typeof(PulseState);
	public override void SetStateName() => StateName = "Pulse";
	public override State SetStateInstance() => this;
}

public class StateMachineTests : IDisposable
{
	const RigidbodyConstraints2D Rooted = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
	const SpellEnum GolemSpell = SpellEnum.StoneBarrage;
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
		var spawnStats = (List<SpawnSpellObjectStats>)typeof(SpellInfoManager).GetField("spawnStats", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(SpellInfoManager.Instance);
		spawnStats.Add(new SpawnSpellObjectStats().With("spell", GolemSpell).With("health", 200).With("aliveTime", 60f).With("moveSpeed", 2f)
			.With("moveAccel", 10f).With("attackTimer", 1f).With("attackDamageDelayTime", 0.5f).With("deathAnimationTime", 1f));
		EngineHost.RegisterScene("Arena", Arena);
		GameManager.Instance.SceneTransition("Arena", false);
		EngineHost.Step();
		Assert.Equal("Arena", SceneManager.GetSceneAt(1).name);
		return UnityEngine.Object.FindObjectOfType<Ally>();
	}

	void Arena()
	{
		var prefabs = new GameObject("Prefabs");
		prefabs.SetActive(false);
		var spawnFade = Child(prefabs, "EnemySpawnFade");
		spawnFade.AddComponent<Animator>();
		var timer = Child(prefabs, "AllyTimerBar");
		var timerBar = timer.AddComponent<AllyTimerBar>().With("timerBar", timer.AddComponent<RectTransform>());
		var bar = Child(prefabs, "AllyHealthBar");
		var fill = Child(bar, "Fill");
		fill.AddComponent<CanvasGroup>();
		var healthBar = bar.AddComponent<EnemyHealthBar>().With("healthBar", fill.AddComponent<RectTransform>())
			.With("foregroundImage", Child(bar, "Foreground").AddComponent<CanvasGroup>()).With("allyTimerPrefab", timerBar);

		var controller = ScriptableObject.CreateInstance<RockGolemController>().With("allowedStates", new List<State>
		{
			ScriptableObject.CreateInstance<AlllySpawn>().With("immobalizedTime", 0.5f)
				.With("enemySpawnPrefab", spawnFade.AddComponent<EnemySpawnFade>().With("targetSprite", spawnFade.AddComponent<SpriteRenderer>())),
			ScriptableObject.CreateInstance<AllyMove>(),
			ScriptableObject.CreateInstance<AllyTargeting>(),
			ScriptableObject.CreateInstance<RockGolemSlam>(),
			ScriptableObject.CreateInstance<AllyDeath>(),
			(pulse = ScriptableObject.CreateInstance<PulseState>()),
		});
		new GameObject("AllyMachines").AddComponent<AllyMachine>().With("controller", controller).With("myMark", MachineMarker.EarthGolem);

		var golem = new GameObject("RockGolem");
		golem.transform.position = new Vector3(3, 0, 0);
		var sprite = golem.AddComponent<SpriteRenderer>();
		golem.AddComponent<Rigidbody2D>().gravityScale = 0;
		golem.AddComponent<CapsuleCollider2D>();
		golem.AddComponent<Animator>();
		golem.AddComponent<Character>();
		golem.AddComponent<Health>();
		golem.AddComponent<AIPath>();
		golem.AddComponent<FadeIn>().With("targetSprite", sprite);
		var fadeOut = golem.AddComponent<FadeOut>().With("targetSprite", sprite);
		fadeOut.enabled = false;
		golem.AddComponent<SpawnSpellObject>().With("spell", GolemSpell);
		golem.AddComponent<Ally>().With("targetMachine", MachineMarker.EarthGolem).With("spell", GolemSpell)
			.With("healthbarPrefab", healthBar).With("spriteRenderer", sprite).With("FadeOut", fadeOut);
	}

	static GameObject Child(GameObject parent, string name)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		return go;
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
		EngineHost.RunFor(5 / 60f);
		machine.DeactivateAdditiveState<PulseState>(golem);
		EngineHost.RunFor(5 / 60f);
		Assert.Equal(new[] { "enter" }.Concat(Enumerable.Repeat("execute", 5)).Append("exit"), pulse.Calls);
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
		golem.ImmobilizedTimer = 0;

		// The slam is registered as the golem's AllyAttack; the spawn's Exit runs before the slam's Enter roots it.
		Assert.True(machine.ChangeState<AllyAttack>(golem));
		Assert.Same(RockGolemSlam.Instance, golem.ActiveState);
		Assert.Equal(Rooted, golem.RigidBody2D.constraints);
		Assert.Equal(1f, golem.AttackTimer);

		// Mid-swing the slam holds against a move, but the target state reaches its gate: death goes through.
		Assert.False(machine.ChangeState<AllyMove>(golem));
		Assert.Same(RockGolemSlam.Instance, golem.ActiveState);
		Assert.True(machine.ChangeState<AllyDeath>(golem));
		Assert.Same(AllyDeath.Instance, golem.ActiveState);
		Assert.Equal(RigidbodyConstraints2D.FreezeAll, golem.RigidBody2D.constraints);
		Assert.True(golem.CanAttack);
		Assert.DoesNotContain("Exception", log.ToString());
	}
}

static class StateMachineTestFields
{
	/// <summary>Sets a serialized field as the scene or asset file would, private ones included.</summary>
	public static T With<T>(this T target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
			if (f == null) continue;
			f.SetValue(target, value);
			return target;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
