using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>The game's assets in their plainest working form: what the asset files of the engine project would hold.</summary>
static partial class HostAssets
{
	public static T So<T>(string name) where T : ScriptableObject
	{
		var asset = ScriptableObject.CreateInstance<T>();
		asset.name = name;
		return asset;
	}

	/// <summary>The localization table: English texts from the embedded Localization.txt.</summary>
	public static LocalizationKit Kit()
	{
		var texts = new List<MarkedText>();
		using var reader = new StreamReader(typeof(HostAssets).Assembly.GetManifestResourceStream("Localization.txt"));
		for (string line; (line = reader.ReadLine()) != null;)
		{
			if (line.Length == 0 || line[0] == '#') continue;
			var tab = line.IndexOf('\t');
			var mark = Enum.Parse<TextMarker>(line[..tab]);
			// Topics' blocks are merged as a union, so a row two topics read may come twice: the first one counts.
			if (texts.Exists(t => t.Mark == mark)) continue;
			texts.Add(new MarkedText(mark).AddText(Languages.SettingsEnglish, line[(tab + 1)..].Replace("\\n", "\n")));
		}
		return So<LocalizationKit>("TextHandler").Set("text", texts);
	}

	public static PlayerCasting Casting() => So<PlayerCasting>("PlayerCasting")
		.Set("Mana", new Color(0.3f, 0.5f, 1f)).Set("Damage", Color.red).Set("PickUp", Color.yellow).Set("Heal", Color.green);

	public static List<ScriptableObjectManager> InfoManagers() => new()
	{
		EnemySpellRows(SpellInfo()),
		EnemyInfos(),
	};

	/// <summary>The save-tracked assets that SaveManagerMonoBehaviour sets up on Start.</summary>
	public static List<SavableObject> Savables() => new()
	{
		PlayerInfo(),
		Functions().Set("checkOnBosses", BossEntries()),
		So<SeasonManager>("SeasonManager"),
		So<SpellbarManager>("SpellbarManager"),
		So<TutorialManager>("TutorialManager"),
	};

	/// <summary>Resources the game loads by path: the singleton bases' assets under their type names, items under "Items".</summary>
	public static void Register()
	{
		EngineHost.RegisterAsset("SaveManager", So<SaveManager>("SaveManager"));
		Potions();
	}
}
