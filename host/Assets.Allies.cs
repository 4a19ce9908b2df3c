using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The summoned allies: for each summon spell its Spell item in Resources "Items" and stats row, its prefab (the ally with
/// its SpawnSpellObject, the spell's prefab), and its AllyMachine in MasterScene with its RockGolemController asset:
/// spawn, move, targeting, its kind's attack (Lampetia also heals), death.
/// </summary>
static partial class HostAssets
{
	sealed class AllyKind
	{
		public SpellEnum Spell;
		public MachineMarker Mark;
		public RockGolemController Controller;
	}
	static readonly List<AllyKind> allies = new();

	/// <summary>Called with the spells (after the runes: the Grootslang's poison is the Poison rune's).</summary>
	static void RegisterAllies()
	{
		allies.Clear();
		var bar = Build.Prefab("AllyHealthBar");
		var fill = bar.Child("HealthBar");
		fill.Add<CanvasGroup>();
		fill.Add<Image>();
		((RectTransform)fill.transform).sizeDelta = new Vector2(40, 4);
		var timer = bar.Child("AllyTimerBar");
		timer.Add<Image>();
		((RectTransform)timer.transform).sizeDelta = new Vector2(40, 2);
		var healthBar = bar.Add<EnemyHealthBar>().Set("healthBar", fill.transform).Set("foregroundImage", bar.Child("Foreground").Add<CanvasGroup>())
			.Set("allyTimerPrefab", Build.Prefab("AllyTimer").Add<AllyTimerBar>().Set("timerBar", timer.transform));
		var poison = Resources.Load<Rune>("Items/Runes/Poison").RunePrefab.Get<StatusEffect>("statusEffectPrefab");

		Projectile Shot(string name)
		{
			var go = Build.Prefab(name);
			Sprite(go);
			Trigger(go, 0.4f);
			go.Add<Rigidbody2D>().gravityScale = 0;
			return go.Add<Projectile>().Set("hitEffect", Effect(name + "Hit"));
		}
		var dust = Build.Prefab("GolemSlamDust");
		var dustFade = dust.Add<FadeOut>().Set("targetSprite", Sprite(dust)).Set("destroy", true).Set("time", 0.5f);

		// The rock golem: walks to the nearest enemy and hits those in reach, sometimes poisoning them.
		Ally(SpellEnum.grootslang, MachineMarker.Grootslang, TextMarker.RockGolemName, SpellElement.Earth, healthBar,
			Summon(20, 12, 10, 1, 80, 15, 3, 1.5f), State<AllyAttack>().Set("poison", poison));
		// The fire salamander: keeps by the player and throws fireballs at an enemy.
		Ally(SpellEnum.Cherufe, MachineMarker.Cherufe, TextMarker.FireSalamanderName, SpellElement.Fire, healthBar,
			Summon(20, 8, 10, 1, 60, 15, 4, 10f), State<CherufeFireBall>().Set("fireball", Shot("CherufeFireball")));
		// The frost weaver: stamps the ground, hurting and stunning the enemies around.
		Ally(SpellEnum.Hrimthur, MachineMarker.Hrimthur, TextMarker.FrostWeaverName, SpellElement.Frost, healthBar,
			Summon(25, 10, 12, 1, 100, 15, 2.5f, 2f), State<RockGolemSlam>().Set("attackDustPrefab", dustFade).Set("attackCracksPrefab", Lasting("GolemSlamCracks", 1)));
		// The spectral guardian: shoots light at an enemy, healing the player by half of it, and now and then heals the player.
		Ally(SpellEnum.Lampetia, MachineMarker.Lampetia, TextMarker.SpectralGuardianName, SpellElement.Light, healthBar,
			Summon(25, 8, 12, 1, 60, 15, 3, 6f).Set("hasSpeciel", true).Set("specielAttackRange", 6f).Set("timeBetweenSpeciels", 10f)
				.Set("specielAttackTime", 1f).Set("specielAttackDamageDelayTime", 0.5f),
			State<LampetiaAttack>().Set("lampetiaProj", Shot("LampetiaShot")), State<LampetiaHealer>());
		// The lightning lion: drags the nearest enemy to itself and hurts those in reach.
		Ally(SpellEnum.Charybdis, MachineMarker.Charybdis, TextMarker.LightningLionName, SpellElement.Arcane, healthBar,
			Summon(20, 10, 10, 1, 80, 15, 3, 3f), State<CharybdisGrap>());
		// The bloodhound: bites the enemies in reach; a bite on the first enemy heals the player.
		Ally(SpellEnum.Reaper, MachineMarker.Reaper, TextMarker.BloodhoundName, SpellElement.Blood, healthBar,
			Summon(10, 10, 10, 1, 60, 15, 4, 1.5f).Set("resourceType", ResourceType.Health), State<AllyAttack>().Set("poison", poison));
	}

	/// <summary>A summon's stats: cost, damage, cooldown, channel; the ally's health, time alive, speed and reach.</summary>
	static SpawnSpellObjectStats Summon(int cost, float damage, float cooldown, float channel, int health, float aliveTime, float speed, float range)
		=> Row<SpawnSpellObjectStats>(cost, damage, cooldown, channel).Set("health", health).Set("aliveTime", aliveTime).Set("moveSpeed", speed)
			.Set("moveAccel", 20f).Set("attackRange", range).Set("deathAnimationTime", 0.5f).Set("attackTimer", 0.8f).Set("attackDamageDelayTime", 0.4f)
			.Set("timeBetweenAttacks", 1f);

	/// <summary>The ally's prefab (the summon spell's prefab) and its controller with the shared states and its own attack states.</summary>
	static void Ally(SpellEnum spell, MachineMarker mark, TextMarker name, SpellElement element, EnemyHealthBar healthBar, SpawnSpellObjectStats stats, params State[] attacks)
	{
		var go = Build.Prefab(spell.ToString());
		var sprite = Sprite(go);
		go.Add<Rigidbody2D>().gravityScale = 0;
		go.Add<CapsuleCollider2D>().size = new Vector2(1f, 1.4f);
		Placeholder.Animator(go, spell.ToString(), "WalkRight", "AttackRight", "Heal", "DeathRight", "Idle");
		go.Add<Character>();
		go.Add<Health>();
		go.Add<AIPath>();
		go.Add<FadeIn>().Set("targetSprite", sprite);
		var fade = go.Add<FadeOut>().Set("targetSprite", sprite);
		fade.enabled = false;
		var spawn = go.Add<SpawnSpellObject>().Set("spell", spell).Set("myType", SpellType.Spawning);
		spellPrefabs[spell] = spawn;
		go.Add<Ally>().Set("targetMachine", mark).Set("spell", spell).Set("healthbarPrefab", healthBar).Set("spriteRenderer", sprite).Set("FadeOut", fade)
			.Set("NormalMaterial", new Material { name = "AllyNormal" }).Set("DamageMaterial", new Material { name = "AllyDamage" });
		Spell(spell, name, element, spawn, stats);
		// A spell's description marker follows its name's (a challenge may reward any locked spell: the panel shows it).
		Resources.Load<Spell>("Items/Spells/" + spell).Set("descriptionOfItem", (TextMarker)((int)name + 1));
		var states = new List<State>
		{
			State<AlllySpawn>().Set("enemySpawnPrefab", EnemySpawnEffect).Set("immobalizedTime", 1f), State<AllyMove>(), State<AllyTargeting>(), State<AllyDeath>(),
		};
		states.AddRange(attacks);
		allies.Add(new AllyKind { Spell = spell, Mark = mark, Controller = So<RockGolemController>(spell + "Controller").Set("allowedStates", states) });
	}

	/// <summary>The MasterScene's AllyMachines root: one machine per ally kind.</summary>
	public static void AllyMachines()
	{
		var root = Build.Root("AllyMachines");
		foreach (var kind in allies)
			root.Child(kind.Mark.ToString()).Add<AllyMachine>().Set("controller", kind.Controller).Set("myMark", kind.Mark);
	}
}
