using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The spellbook in the HUD prefab: its page tabs, the spells page (texts, the spell and arch-spell grids), the runes
/// page (texts, the rune grid, the spell's row of rune slots) and the prefabs the book clones into them.
/// </summary>
static partial class HostScenes
{
	/// <summary>The two page tabs with the six sprites they swap (runes: idle, hover, open; spells: the same).</summary>
	static void SpellbookTabs(GameObject go, SpellbookController controller)
	{
		Button Tab(string name, TextMarker mark, string click)
		{
			var tab = go.Child(name);
			tab.Add<Image>();
			var button = tab.Add<Button>();
			EngineHost.AddPersistentListener(button.onClick, controller, click);
			tab.LocalizedText("Text", mark);
			return button;
		}
		var spells = Tab("SpellsMenuButton", TextMarker.SpellbookSpellsMenuButton, nameof(SpellbookController.ShowSpellMenu));
		var runes = Tab("RunesMenuButton", TextMarker.SpellbookRunesMenuButton, nameof(SpellbookController.ShowRunesMenu));
		var sprites = new List<Sprite>();
		foreach (var sprite in new[] { "RunesTab", "RunesTabHover", "RunesTabOpen", "SpellsTab", "SpellsTabHover", "SpellsTabOpen" })
			sprites.Add(Placeholder.Sprite(sprite));
		controller.Set("spellsMenuButton", spells).Set("runesMenuButton", runes).Set("buttonImages", sprites)
			.Set("spellsMenuImage", spells.GetComponent<Image>()).Set("runesMenuImage", runes.GetComponent<Image>());
	}

	static GridLayoutGroup SpellbookGrid(GameObject page, string name) => page.Child(name).Add<GridLayoutGroup>();

	/// <summary>The spells page, shown first: the hint texts and the grids of spells and arch spells off the bar.</summary>
	static void SpellsPage(GameObject go, SpellbookController controller)
	{
		var page = go.Child("SpellsMenu");
		controller.Set("spellsMenu", page)
			.Set("SpellName", page.Child("SpellName").Add<Text>()).Set("DescriptionText", page.Child("DescriptionText").Add<Text>())
			.Set("spellGrid", SpellbookGrid(page, "SpellGrid")).Set("archSpellGrid", SpellbookGrid(page, "ArchSpellGrid"))
			.Set("spellButtonPrefab", SpellbookDragButton<SpellBookSpellButton>("SpellButton"));
	}

	/// <summary>The runes page: the texts, the grid of runes that fit the chosen spell and its four rune slots.</summary>
	static void RunesPage(GameObject go, SpellbookController controller, Button2DArray array)
	{
		var page = go.Child("RunesMenu", false);
		var slots = page.Child("RunesOnSpellGrid");
		var slotList = slots.Add<ButtonListHorizontal>().Set("isRunecomps", true).Set("leftStickReading", slots.Add<LeftStickUIMovement>());
		array.Set("runesOnSpellRef", slotList);
		controller.Set("runesMenu", page)
			.Set("runesHeader", page.Child("RunesHeader").Add<Text>()).Set("runesOnSpellText", page.Child("RunesOnSpellText").Add<Text>())
			.Set("runeName", page.Child("RuneName").Add<Text>()).Set("runeDescription", page.Child("RuneDescription").Add<Text>())
			.Set("runeGrid", SpellbookGrid(page, "RuneGrid")).Set("runeCompGroup", slots.Add<GridLayoutGroup>())
			.Set("runeButtonPrefab", SpellbookDragButton<SpellBookRuneButton>("RuneButton"))
			.Set("runeCompPrefab", RuneSlot());
	}

	/// <summary>A spell or rune the book lists: dragged out of its grid, its icon set by Init.</summary>
	static T SpellbookDragButton<T>(string name) where T : Component
	{
		var go = Build.Prefab(name);
		go.Add<Image>();
		go.Add<CanvasGroup>();
		go.Add<AddToButtonContainer>().Set("button", go.Add<Button>());
		return go.Add<T>();
	}

	/// <summary>One of a spell's four rune slots; the slot's sprite shows while it is empty.</summary>
	static RuneCompUI RuneSlot()
	{
		var go = Build.Prefab("RuneSlot");
		go.Add<Image>();
		go.Add<AddToButtonContainer>().Set("button", go.Add<Button>());
		return go.Add<RuneCompUI>().Set("unlocked", Placeholder.Sprite("RuneSlotEmpty"));
	}
}
