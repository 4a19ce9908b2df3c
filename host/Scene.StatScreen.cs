using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

static partial class HostScenes
{
	/// <summary>The stats page, loaded on top of the pause menu: level, the season's title, the stat lines, Close.</summary>
	static void StatScreen()
	{
		// The project runs GetStats before the other scripts: its Escape closes the page alone, its input cooldown
		// keeping the player's Escape from resuming the game in the same frame.
		EngineHost.SetExecutionOrder(typeof(GetStats), -100);
		var root = Build.Root("StatScreenCanvas");
		root.Add<Canvas>();
		var stats = root.Add<GetStats>();
		var handler = root.Add<StatScreenHandler>()
			.Set("currentLvlText", root.Child("LevelText").Add<Text>())
			.Set("TitleText", root.Child("TitleText").Add<Text>())
			.Set("Titles", new[] { "Spring", "Summer", "Fall", "Winter", "Blood" });
		foreach (var (name, mark, writer) in new[]
		{
			("KnowledgeText", TextMarker.Knowledge, "WriteStatsKnowledge"), ("HealthText", TextMarker.ResourceHealth, "WriteStatsHealth"),
			("ManaText", TextMarker.ResourceMana, "WriteStatsMana"), ("PotionText", TextMarker.PotionStrengthDesc, "WriteStatsPotion"),
			("KillsText", TextMarker.Kills, "WriteStatsKills"), ("DeathsText", TextMarker.Deaths, "WriteStatsDeath"),
			("GoldText", TextMarker.GoldCollected, "WriteStatsGold"),
		})
		{
			var onSet = new OnTextSet();
			EngineHost.AddPersistentListener(onSet, stats, writer);
			root.LocalizedText(name, mark).GetComponent<SetUITextThroughLocalization>().Set("_onStartingTextSet", onSet);
		}
		root.LocalizedText("PotionLabel", TextMarker.PotionStrength);
		var close = root.Child("StatsCloseButton");
		EngineHost.AddPersistentListener(close.Add<Button>().onClick, handler, "CloseStatScreen");
		close.LocalizedText("Text", TextMarker.SubmenuClose);
	}

	/// <summary>The pause canvas's Stats button: it opens the stats page on top of the pause menu.</summary>
	static void PauseStatsButton(MasterController menu)
	{
		var go = menu.transform.Find("PauseButtons").gameObject.Child("StatsButton");
		var button = go.Add<Button>();
		EngineHost.AddPersistentListener(button.onClick, menu, "OpenStats");
		go.LocalizedText("Text", TextMarker.Stats);
		menu.Get<List<Button>>("pauseButtonsScene").Add(button);
	}
}
