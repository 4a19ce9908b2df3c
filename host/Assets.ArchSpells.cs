using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The arch spells: an ArchSpellItem for each ArchSpell class in Resources "Items/ArchSpells/NAME" (ids stable, made from
/// the class name, so saves and the bosses' rewards find them), its prefab with the circle under the caster and what it
/// spawns; and the enemy states they lead to, for every enemy controller.
/// </summary>
static partial class HostAssets
{
	/// <summary>This boot's arch spell items by class name, e.g. ArchSpellNamed("AbsoluteZero").</summary>
	public static ArchSpellItem ArchSpellNamed(string name) => Resources.Load<ArchSpellItem>("Items/ArchSpells/" + name);

	static void RegisterArchSpells()
	{
		var circle = Build.Prefab("ArchSpellCircle");
		var circleFade = circle.Add<FadeOut>().Set("targetSprite", Sprite(circle)).Set("disableGameObject", true);

		void Arch<T>(TextMarker name, TextMarker description, SpellElement element, float effectTime, float damage, System.Action<T> spawns) where T : ArchSpell
		{
			var spell = Build.Prefab(typeof(T).Name).Add<T>().Set("channelingTime", 1f).Set("effectTime", effectTime).Set("fullDamageOfSpell", damage)
				.Set("tickRate", 1f).Set("CircleEffectPrefab", circleFade);
			spawns(spell);
			EngineHost.RegisterAsset("Items/ArchSpells/" + typeof(T).Name, So<ArchSpellItem>(typeof(T).Name).Set("id", Id(typeof(T).Name))
				.Set("nameOfItem", name).Set("descriptionOfItem", description).Set("icon", Placeholder.Sprite(typeof(T).Name + "Icon"))
				.Set("element", element).Set("spellPrefab", spell));
		}

		// Every enemy frozen where it stands, a blizzard over the player.
		Arch<AbsoluteZero>(TextMarker.AbsoluteZeroName, TextMarker.AbsolutZeroDesc, SpellElement.Frost, 4, 0,
			s => s.Set("weatherEffect", Lasting("Blizzard", 4)));
		// Every enemy bleeds each second; the blood it drops roots who steps in it.
		Arch<BloodPool>(TextMarker.BloodpoolName, TextMarker.BloodpoolDesc, SpellElement.Blood, 5, 8, s => { });
		// A tree under the player whose thorns hit the enemies around it.
		Arch<BloomSpell>(TextMarker.BloomName, TextMarker.BloomDesc, SpellElement.Earth, 6, 0, s =>
		{
			var tree = Build.Prefab("BloomTree");
			Sprite(tree);
			EngineHost.SetParticleCollision(tree.Add<ParticleSystem>(), 12, 1);
			tree.Add<BloomTreeDamage>().Set("_despawnTimer", 6f).Set("damage", 6f).Set("anim", Placeholder.Animator(tree, "BloomTree", "Grow", "Close"));
			s.Set("bloomTree", tree);
		});
		// A well at the arena's middle: the enemies in reach are pulled to it and hurt each second.
		Arch<GravityPull>(TextMarker.ForcePullName, TextMarker.ForcePullDesc, SpellElement.Arcane, 5, 20, s =>
		{
			Sprite(s.gameObject);
			Trigger(s.gameObject, 16);
		});
		// The player stands in a fire that burns the enemies around, then a tornado goes after them.
		Arch<HeatWave>(TextMarker.ScorchingtornadoName, TextMarker.ScorchingtornadoDesc, SpellElement.Fire, 0, 6, s =>
		{
			var fire = Lasting("HeatWaveFire", 3);
			Trigger(fire, 4);
			var tornado = Lasting("ScorchingTornado", 8);
			Trigger(tornado, 1.5f);
			s.Set("firstTimesuction", Effect("HeatWaveSuction")).Set("timeBeforeSpawnEffect", 0.5f).Set("timeBeforeTornado", 1f)
				.Set("tornadoSpawnEffect", fire.Add<FireSpawnDamage>())
				.Set("tornadao", tornado.Add<RandomTornadoMovement>().Set("aiPath", tornado.Add<AIPath>()));
		});
		// The player kneels under a shield and a light whose rays hit the enemies within reach.
		Arch<SpiritSignal>(TextMarker.SpiritSignalName, TextMarker.SpiritSignalDesc, SpellElement.Light, 4, 5, s =>
		{
			EngineHost.SetParticleCollision(s.gameObject.Add<ParticleSystem>(), 12, 1);
			s.gameObject.Add<ParticleSystemRenderer>();
			var shield = Build.Prefab("SpiritShield");
			Sprite(shield);
			var light = Build.Prefab("SpiritHeadLight");
			Sprite(light);
			s.Set("playerShield", shield).Set("headLight", light).Set("hitEffect", new Material { name = "SpiritHit" });
		});
	}

	/// <summary>A visual that stays for a while, then fades and removes itself.</summary>
	static GameObject Lasting(string name, float seconds)
	{
		var go = Effect(name);
		go.GetComponent<FadeOut>().Timer = seconds;
		return go;
	}

	/// <summary>An arch spell's mark on an enemy: it breaks up (its animator's Destroy) and removes itself when its time is up.</summary>
	static ArchSpellEffectDestructer ArchMark(string name)
	{
		var go = Build.Prefab(name);
		Sprite(go);
		Placeholder.Animator(go, name, "Idle", "Destroy");
		return go.Add<ArchSpellEffectDestructer>();
	}

	/// <summary>The enemy states the arch spells put enemies in, beside the status states, for each enemy controller.</summary>
	public static List<State> ArchSpellStates()
	{
		var pool = Build.Prefab("BloodPoolSplash");
		Trigger(pool, 1);
		var root = Status<RootStatusEffect>(1, 2);
		Sprite(root.gameObject);
		root.Set("animator", Placeholder.Animator(root.gameObject, "BloodPoolRoot", "Root"));
		return new List<State>
		{
			StatusState<EnemyGravityPull>(1),
			State<EnemyBloodPool>().Set("BloodPoolEffectPrefab", ArchMark("BloodPoolEffect"))
				.Set("pooltatusEffect", pool.Add<BloodPoolRandomizer>().Set("rootStatus", root).Set("spriteRenderer", Sprite(pool))),
		};
	}
}
