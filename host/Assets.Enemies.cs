using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The enemy kinds the registered challenges use. A kind is one block in Kinds: its marker, its controller's states,
/// its prefab and its EnemyInfo row. They are made in the MasterScene builder, as the engine project's assets would be
/// loaded with it, so the challenges and the Loading scene can point at them.
/// </summary>
static partial class HostAssets
{
	/// <summary>One enemy kind: its EnemyMachine's marker and controller, its prefab and its row in EnemyInfoManager.</summary>
	public sealed class EnemyKind
	{
		public MachineMarker Mark;
		public EnemyController Controller;
		public Enemy Prefab;
		public EnemyInfo Info;
	}

	/// <summary>This boot's kinds and the spawn effect that they and the Prewarmer share (set by the MasterScene builder).</summary>
	public static List<EnemyKind> Enemies;
	public static EnemySpawnFade EnemySpawnEffect;

	public static Enemy EnemyPrefab(MachineMarker mark) => Enemies.Find(k => k.Mark == mark).Prefab;

	/// <summary>Builds every kind; called once per boot by the MasterScene builder, before the managers that read them.</summary>
	public static void MakeEnemies()
	{
		sharedStates.Clear();
		// Every controller's states beside its own: targeting, death and a respawn, then the status states that spells lead
		// to and the states the arch spells put enemies in, one asset of each for all kinds.
		commonStates = new List<State> { State<EnemyTargeting>(), State<EnemyDeath>(), State<EnemyRespawn>() };
		commonStates.AddRange(StatusStates());
		commonStates.AddRange(ArchSpellStates());
		var effect = Build.Prefab("EnemySpawnEffect");
		Placeholder.Animator(effect, "EnemySpawnEffect", "Spawn");
		EnemySpawnEffect = effect.Add<EnemySpawnFade>().Set("targetSprite", effect.Add<SpriteRenderer>());
		Enemies = new List<EnemyKind>
		{
			// The earth golem (the Land Wight): walks up to its target and slams it.
			Kind(MachineMarker.EarthGolem, "LandWight", new EnemyInfo().Set("maxHealth", 30).Set("enemyName", "LandWight").Set("element", SpellElement.Earth)
					.Set("moveSpeed", 2f).Set("attackRange", 1.5f).Set("attackDamage", 10).Set("timeBetweenAttacks", 2f)
					.Set("attackAnimationTime", 0.6f).Set("attackAnimationDamageDelay", 0.3f).Set("deathAnimationTime", 0.5f).Set("coinsToSpawn", 3),
				Spawning(0.5f), State<EnemyMovement>(), State<EnemyAttack>()),
		};
		Enemies.AddRange(SeasonKinds());
		Enemies.AddRange(Bosses());
		Enemies.Add(Dummy());
	}

	/// <summary>
	/// The training dummy: its objects are the Lobby's own, so the kind has no prefab. It stands (DummyMovement) and targets
	/// nothing (DummyTargeting); at 0 health EnemyDeath breaks it and marks its row in the room's table.
	/// </summary>
	static EnemyKind Dummy() => new EnemyKind
	{
		Mark = MachineMarker.Dummy,
		Controller = So<EnemyController>("DummyController").Set("allowedStates", new List<State> { State<DummyMovement>(), State<DummyTargeting>() }
			.Concat(commonStates.OfType<EnemyStatusStates>()).ToList()),
		Info = new EnemyInfo().Set("enemyInfoMark", MachineMarker.Dummy).Set("enemyName", "TrainingDummy").Set("maxHealth", 20).Set("deathAnimationTime", 0.5f),
	};

	/// <summary>The MasterScene's EnemyMachines root: one machine per kind, so enemies made from the Loading scene on find theirs.</summary>
	public static void EnemyMachines()
	{
		var root = Build.Root("EnemyMachines");
		foreach (var kind in Enemies)
			root.Child(kind.Mark.ToString()).Add<EnemyMachine>().Set("controller", kind.Controller).Set("myMark", kind.Mark);
	}

	/// <summary>EnemyInfoManager: the enemies' health-bar canvas, their health-bar prefab and the kinds' rows.</summary>
	public static EnemyInfoManager EnemyInfos()
	{
		var canvas = Build.Prefab("EnemyUICanvas").Add<Canvas>();
		var bar = Build.Prefab("EnemyHealthBar");
		var fill = bar.Child("HealthBar");
		fill.Add<CanvasGroup>();
		fill.Add<Image>();
		var healthBar = (RectTransform)fill.transform;
		healthBar.sizeDelta = new Vector2(60, 6);
		var foreground = bar.Child("Foreground");
		foreground.Add<Image>();
		return So<EnemyInfoManager>("EnemyInfoManager").Set("EnemyUICanvasPrefab", canvas)
			.Set("healthBarPrefab", bar.Add<EnemyHealthBar>().Set("healthBar", healthBar).Set("foregroundImage", foreground.Add<CanvasGroup>()))
			.Set("enemyInfos", Enemies.ConvertAll(k => k.Info));
	}

	static EnemySpawning Spawning(float seconds) => State<EnemySpawning>().Set("immobalizedTime", seconds).Set("enemySpawnPrefab", EnemySpawnEffect);

	/// <summary>
	/// The one asset of a state type that every controller naming it shares, as the engine project's controllers point at
	/// one state asset: the states keep their enemies in dictionaries and other states compare with their static Instance.
	/// </summary>
	static T State<T>() where T : State
	{
		if (!sharedStates.TryGetValue(typeof(T), out var state)) sharedStates[typeof(T)] = state = So<T>(typeof(T).Name);
		return (T)state;
	}
	static readonly Dictionary<System.Type, State> sharedStates = new();
	static List<State> commonStates;

	/// <summary>A kind: its controller asset with these states and its prefab, tagged Enemy, with what Enemy.Start and the states read.</summary>
	static EnemyKind Kind(MachineMarker mark, string name, EnemyInfo info, params State[] states)
	{
		var go = Build.Prefab(name);
		go.tag = "Enemy";
		var sprite = go.Add<SpriteRenderer>();
		sprite.sprite = Placeholder.Sprite(name);
		go.Add<Rigidbody2D>().gravityScale = 0;
		go.Add<CapsuleCollider2D>().size = new Vector2(1f, 1.6f);
		Placeholder.Animator(go, name, "WalkRight", "AttackRight", "DeathRight");
		go.Add<Character>();
		go.Add<Health>();
		go.Add<AIPath>();
		go.Add<CameraFocus>().enabled = false;
		var enemy = go.Add<Enemy>().Set("targetMachine", mark).Set("spriteRenderer", sprite);
		go.GetComponent<FadeIn>().Set("targetSprite", sprite);
		return new EnemyKind
		{
			Mark = mark,
			Controller = So<EnemyController>(name + "Controller").Set("allowedStates", new List<State>(states).Concat(commonStates).ToList()),
			Prefab = enemy,
			Info = info.Set("enemyInfoMark", mark).Set("enemyName", name),
		};
	}
}
