/*
 * Builds the rune shop canvas, with a ShopController and a Button2DArray on its root. Each
 * category button is bound through ShopAction to a ShopController method named by string, with an
 * int argument or none. Buy, Buy 10 and Close are bound the same way. The controller then gets the
 * category buttons, the item grid, the tooltip texts and a shop-button prefab by field name.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rune shop, loaded on top of the ShopRoom by Player.OpenShop: thirteen category buttons (an element, a spell kind,
/// or the potions), the grid their items fill, the tooltip with description and cost, Buy, Buy 10 and Close (Back).
/// </summary>
static partial class HostScenes
{
	static void RuneShop()
	{
		var root = Build.Root("RuneShopCanvas");
		root.Add<Canvas>();
		var grid = root.Add<Button2DArray>().Set("leftStickReading", root.Add<LeftStickUIMovement>());
		var shop = root.Add<ShopController>();

		var categories = root.Child("Categories");
		// The array size must match the thirteen tuples; an extra tuple would throw
		// IndexOutOfRangeException.
		var buttons = new Button[13];
		var i = 0;
		// The tuple type is written out because the argument column mixes ints and null, which
		// only an object column can hold.
		foreach (var (name, mark, click, argument) in new (string, TextMarker, string, object)[]
		{
			("FireCategory", TextMarker.ShopFireCat, "RuneCategory", 701), ("EarthCategory", TextMarker.ShopEarthCat, "RuneCategory", 702),
			("ArcaneCategory", TextMarker.ShopArcaneCat, "RuneCategory", 704), ("FrostCategory", TextMarker.ShopFrostCat, "RuneCategory", 703),
			("BloodCategory", TextMarker.ShopBloodCat, "RuneCategory", 705), ("StrikeCategory", TextMarker.ShopStrikeCat, "RuneCatergoyType", 725),
			("FollowerCategory", TextMarker.ShopFollowerCat, "RuneCatergoyType", 723), ("PulseCategory", TextMarker.ShopPulseCat, "RuneCatergoyType", 724),
			("ProjectileCategory", TextMarker.ShopProjectileCat, "RuneCatergoyType", 721), ("SpawningCategory", TextMarker.ShopSpawnCat, "RuneCatergoyType", 726),
			("TrapCategory", TextMarker.ShopTrapCat, "RuneCatergoyType", 722), ("PotionsCategory", TextMarker.ShopPotionsCat, "Potions", null),
			("LightCategory", TextMarker.ShopLightCat, "RuneCategory", 706),
		})
		{
			buttons[i] = ShopAction(categories, name, shop, click, argument);
			// The post-increment stores each button at its tuple's position before moving on.
			buttons[i++].gameObject.LocalizedText("Text", mark);
		}

		var items = root.Child("ShopItemGrid").Add<ShopItemGrid>();
		var tooltip = root.Child("Tooltip");
		var buy = ShopAction(root, "BuyButton", shop, nameof(ShopController.Buy), null);
		buy.gameObject.LocalizedText("Text", TextMarker.ShopBuy);
		// The PurchaseButton's "button" field gets the AddToButtonContainer, not the Button
		// itself.
		buy.gameObject.Add<PurchaseButton>().Set("button", buy.gameObject.Add<AddToButtonContainer>().Set("button", buy));
		var close = ShopAction(root, "CloseButton", shop, nameof(ShopController.CloseShop), null);
		// toolTiptext is the tooltip object, and tooltipText is the Text inside it.
		shop.Set("runeShop", true).Set("buttonGrid", grid).Set("CategoryButton", buttons).Set("shopGridPrefab", items)
			.Set("toolTiptext", tooltip).Set("tooltipText", tooltip.Child("TooltipText").Add<Text>()).Set("costText", tooltip.Child("CostText").Add<Text>())
			.Set("buyButton", buy).Set("buyMultiButton", ShopAction(root, "BuyMultiButton", shop, nameof(ShopController.BuyMulti), 10).gameObject)
			.Set("multiSelectIndicator", root.Child("MultiSelectIndicator", false))
			.Set("closeText", close.gameObject.LocalizedText("Text", TextMarker.SpellbookCloseButton))
			.Set("shopButtonPrefab", ShopButtonPrefab());
	}

	static Button ShopAction(GameObject root, string name, ShopController shop, string click, object argument)
	{
		var button = root.Child(name).Add<Button>();
		// A null argument binds the method with no parameter; any other value uses the argument
		// overload, e.g. BuyMulti gets 10.
		if (argument == null) EngineHost.AddPersistentListener(button.onClick, shop, click);
		else EngineHost.AddPersistentListener(button.onClick, shop, click, argument);
		return button;
	}

	/// <summary>An item of a category: its icon and name (set on Start); the tag lets Back clear them all.</summary>
	static ShopButton ShopButtonPrefab()
	{
		var go = Build.Prefab("ShopButton");
		// Every shop item carries this tag.
		go.tag = "ShopButton";
		go.Add<Image>();
		go.Child("Text").Add<Text>();
		go.Add<AddToButtonContainer>().Set("button", go.Add<Button>());
		return go.Add<ShopButton>();
	}
}
