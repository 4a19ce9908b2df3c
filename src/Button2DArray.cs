/*
 * Gamepad navigation for a grid of buttons in the spellbook, which switches between a spells page
 * and a runes page. DoStart lays the buttons out row by row into grid cells. Update reruns DoStart
 * whenever started is false, which AddButton, RemoveButton and OnDisable all cause. Each frame
 * Update moves selected with the d-pad or left stick by searching the buttons by grid cell,
 * selects that button, and on Interact either invokes its onClick or picks a spell, an arch spell
 * or a rune. The bumpers swap pages and toggle the spell bar and rune slot buttons kept in the two
 * Button lists.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class Button2DArray : ButtonContainer
{
	// This is one possible solution for setting up a UI menu.
	// Open Spellbook and lookup the UIForeground GameObject in the hierarchy,
	// most objects under have this, as well as all the later made UIs.

	[SerializeField]
	private int maxX = 3;

	// Put these 2 in your other UIelements.
	[SerializeField] internal ButtonListHorizontal spellbarUIRef;
	[SerializeField] internal ButtonListHorizontal runesOnSpellRef;

	// The two normal UI buttons.
	[SerializeField] internal GameObject rightBumberUI;
	[SerializeField] internal GameObject leftBumberUI;

	/// <summary>
	/// Spell bar buttons. The code treats index 4 as the arch spell slot: it is the one left
	/// enabled when an arch spell is picked, and the one turned off when the list holds exactly
	/// five.
	/// </summary>
	internal List<Button> SpellbarUIRefButtons = new List<Button>();
	internal List<Button> RunesOnSpellRefButtons = new List<Button>();

	/// <summary>
	/// False means the grid positions are stale. Update then calls DoStart on the next frame and
	/// sets this back to true.
	/// </summary>
	bool started = false;
	SpellbookController controller;

	protected override void Awake()
	{
		// Null when no SpellbookController sits on the same GameObject. The movement code checks
		// for that before setting CanChangeText.
		controller = GetComponent<SpellbookController>();
		base.Awake();
	}
	/// <summary>
	/// Fills ListIndex and PosInMenuGrid in list order, which ButtonContainer keeps sorted by
	/// Priority. A row ends after maxX buttons, or when the next button has NewYPos and this one
	/// does not, so NewYPos buttons start their own row. For example, with maxX 3 and buttons 0 to
	/// 3 where only 2 and 3 have NewYPos, the layout is 0 at (0,0), 1 at (1,0), 2 at (0,1) and 3 at
	/// (1,1). The bool also arrives from ReadingControllerInput, and false leaves the positions
	/// unchanged.
	/// </summary>
	private void DoStart(bool controller)
	{
		if (controller)
		{
			// x is the column and y the row; y grows downward through the menu.
			int x = 0;
			int y = 0;

			for (int i = 0; i < buttonsInMenu.Count; i++)
			{
				buttonsInMenu[i].ListIndex = i;
				buttonsInMenu[i].PosInMenuGrid = new Vector2Int(x, y);

				x++;
				if (x == maxX)
				{
					y++;
					x = 0;
				}
				else if (buttonsInMenu.Count - 1 > i && buttonsInMenu[i + 1].NewYPos && !buttonsInMenu[i].NewYPos)
				{
					y++;
					x = 0;
				}
			}
		}
	}
	/// <summary>
	/// Points selected at the last list entry, which is the last cell DoStart lays out.
	/// </summary>
	public void SelectMax()
	{
		selected = buttonsInMenu.Count - 1;
	}
	void Update()
	{
		if (!started)
		{
			DoStart(true);
			started = true;
		}
		// Movement and Interact need at least one button, UIManager's DontLetAgentReact false, and
		// input from a gamepad. The bumper block further down is outside this check and runs even
		// with no buttons.
		if (buttonsInMenu.Count > 0 && !UnitySingleton<UIManager>.Instance.DontLetAgentReact && PlayerActions.Instance.InputCameFromGamePad) //No I dont know why the counter goes above 0. but if I simply do buttonsInMenu[selected]. it crashes the game!
		{
			#region moveUp&Down&Left&Right
			if (PlayerActions.Instance.InputDown(ControlActions.DpadDown, priority) || leftStickReading.Down)
			{
				if (controller != null)
				{
					controller.CanChangeText = true;
				}
				// Down first tries the cell directly below.
				if (buttonsInMenu.Any(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid + new Vector2Int(0, 1)))
				{
					selected = buttonsInMenu.Find(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid + new Vector2Int(0, 1)).ListIndex;
				}
				else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == (buttonsInMenu[selected].PosInMenuGrid.y + 1)))
				{
					// The next row exists but has no button in this column, so pick its rightmost
					// button. Example: from (2,0) with a next row of (0,1) and (1,1), the
					// selection goes to (1,1).
					AddToButtonContainer[] bNewRow = buttonsInMenu.Where(b => b.PosInMenuGrid.y == (buttonsInMenu[selected].PosInMenuGrid.y + 1)).ToArray();
					int higherX = -1;
					for (int i = 0; i < bNewRow.Length; i++)
					{
						if (bNewRow[i].PosInMenuGrid.x > higherX)
						{
							selected = bNewRow[i].ListIndex;
							higherX = buttonsInMenu[selected].PosInMenuGrid.x;
						}
					}
				}
				else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == 0 && b.PosInMenuGrid.x == buttonsInMenu[selected].PosInMenuGrid.x))
				{
					// Below the last row, wrap to row 0 in the same column.
					selected = buttonsInMenu.Find(b => b.PosInMenuGrid.y == 0 && b.PosInMenuGrid.x == buttonsInMenu[selected].PosInMenuGrid.x).ListIndex;
				}
				else
				{
					// Row 0 has no button in this column either, so take row 0's button with the
					// largest ListIndex. Row 0 always holds the first button at (0,0), so bMenu[0]
					// exists.
					AddToButtonContainer[] bMenu = buttonsInMenu.Where(b => b.PosInMenuGrid.y == 0).ToArray();
					AddToButtonContainer listIndexBiggest = bMenu[0];
					for (int i = 0; i < bMenu.Length; i++)
					{
						if (bMenu[i].ListIndex > listIndexBiggest.ListIndex)
						{
							listIndexBiggest = bMenu[i];
						}
					}
					selected = listIndexBiggest.ListIndex;
				}
			}
			if (PlayerActions.Instance.InputDown(ControlActions.DpadUp, priority) || leftStickReading.Up)
			{
				if (controller != null)
				{
					controller.CanChangeText = true;
				}
				if (buttonsInMenu[selected].PosInMenuGrid.y == 0)
				{
					// Up from row 0 wraps to the last row and picks the button nearest in column.
					// The <= test lets a later button win a tie. Example: from column 1, with
					// buttons at x 0 and 2 in the last row, the one at x 2 is chosen.
					AddToButtonContainer[] yVec = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu.Max(bu => bu.PosInMenuGrid.y)).ToArray();
					int curX = buttonsInMenu[selected].PosInMenuGrid.x;
					int dif = int.MaxValue;
					for (int i = 0; i < yVec.Length; i++)
					{
						if (Mathf.Abs(curX - yVec[i].PosInMenuGrid.x) <= dif)
						{
							dif = Mathf.Abs(curX - yVec[i].PosInMenuGrid.x);
							selected = yVec[i].ListIndex;
						}
					}

				}
				else if (buttonsInMenu.Any(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid - new Vector2Int(0, 1)))
				{
					// Otherwise move to the cell directly above if it exists, else to the
					// rightmost button of the row above.
					selected = buttonsInMenu.Find(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid - new Vector2Int(0, 1)).ListIndex;
				}
				else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y - 1))
				{
					AddToButtonContainer[] bNewRow = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y - 1).ToArray();
					int higherx = -1;
					for (int i = 0; i < bNewRow.Length; i++)
					{
						if (bNewRow[i].PosInMenuGrid.x > higherx)
						{
							higherx = bNewRow[i].PosInMenuGrid.x;
							selected = bNewRow[i].ListIndex;
						}
					}
				}
			}
			if (PlayerActions.Instance.InputDown(ControlActions.DpadRight, priority) || leftStickReading.Right)
			{
				if (controller != null)
				{
					controller.CanChangeText = true;
				}
				// In the last column of a full row, step back maxX-1 entries to the row's first
				// button. Example: with maxX 3, index 5 at (2,1) becomes 5 + (1 - 3) = 3, at
				// (0,1).
				if ((buttonsInMenu[selected].PosInMenuGrid.x + 1) % maxX == 0)
				{
					selected += (1 - maxX);
				}
				else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y))
				{
					AddToButtonContainer[] yVec = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y).ToArray();
					// In a row shorter than maxX, the last button wraps to the row's first. Any
					// other button moves to the next index, which DoStart placed in the next
					// column of the same row.
					if (buttonsInMenu[selected] == yVec[yVec.Length - 1])
					{
						selected = yVec[0].ListIndex;
					}
					else
					{
						selected++;
					}
				}
				else if (buttonsInMenu[selected].PosInMenuGrid.y == buttonsInMenu.Max(b => b.PosInMenuGrid.y))
				{
					AddToButtonContainer[] bNewRow = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu.Max(bu => bu.PosInMenuGrid.y)).ToArray();
					int higherX = -1;
					int curID = selected;
					for (int i = 0; i < bNewRow.Length; i++)
					{
						if (bNewRow[i].PosInMenuGrid.x > higherX && buttonsInMenu[curID] != bNewRow[i])
						{
							selected = bNewRow[i].ListIndex;
							higherX = buttonsInMenu[selected].PosInMenuGrid.x;
						}
					}
				}
				else
				{
					selected++;
				}
			}
			if (PlayerActions.Instance.InputDown(ControlActions.DpadLeft, priority) || leftStickReading.Left)
			{
				if (controller != null)
				{
					controller.CanChangeText = true;
				}
				// At column 0, jump to the rightmost button of the same row. Otherwise the
				// previous index is the cell to the left.
				if (buttonsInMenu[selected].PosInMenuGrid.x == 0)
				{
					AddToButtonContainer[] yVec = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y).ToArray();
					int higherX = -1;
					for (int i = 0; i < yVec.Length; i++)
					{
						if (yVec[i].PosInMenuGrid.x > higherX)
						{
							selected = yVec[i].ListIndex;
							higherX = buttonsInMenu[selected].PosInMenuGrid.x;
						}
					}
				}
				else
				{
					selected--;
				}
			}
			#endregion
			// Selecting every frame keeps the UI selection on the grid's chosen button after each
			// move.
			buttonsInMenu[selected].Button.Select();
			// Press X with item equip-able
			if (PlayerActions.Instance.InputDown(ControlActions.Interact, priority) && PlayerActions.Instance.InputCameFromGamePad && buttonsInMenu[selected].Button.interactable)
			{
				if (buttonsInMenu[selected].Button.onClick.GetPersistentEventCount() > 0) // Stops you assigning archspells (without this, it stops executing anything else afterwards).
				{
					buttonsInMenu[selected].Button.onClick.Invoke();
				}
				else if (controller.spellsMenu.activeSelf)
				{
					// On the spells page, a button without NewYPos sets CurrentlySelected and
					// unlocks every spell bar slot except the arch one. A NewYPos button is an
					// arch spell, which locks every slot except index 4.
					if (!buttonsInMenu[selected].NewYPos)
					{
						GameManager.Player.PlayerUI.Controller.CurrentlySelected = buttonsInMenu[selected].GetComponent<SpellBookSpellButton>().spell;
						SetTextOnSelected();
						EnableAllButtonsButArchSpellButton();
					}
					else
					{
						GameManager.Player.PlayerUI.Controller.SelectedArchSpell = buttonsInMenu[selected].GetComponent<SpellBookSpellButton>().archSpell;
						SetTextOnSelected();
						for (int i = 0; i < SpellbarUIRefButtons.Count; i++)
						{
							SpellbarUIRefButtons[i].interactable = false;
						}
						SpellbarUIRefButtons[4].interactable = true; // Reenable archbutton
					}
					spellbarUIRef.enabled = true;
				}
				else
				{
					// On the runes page, the rune is picked, its Y indicator is shown and the rune
					// slots on the spell become interactable.
					buttonsInMenu[selected].GetComponent<SpellBookRuneButton>().SelectRune(false);
					buttonsInMenu[selected].YIndicator.gameObject.SetActive(true);
					for (int i = 0; i < RunesOnSpellRefButtons.Count; i++)
					{
						RunesOnSpellRefButtons[i].interactable = true;
					}
					runesOnSpellRef.enabled = true;
				}
			}
			if (controller != null && controller.runesMenu.activeSelf && PlayerActions.Instance.InputDown(ControlActions.ConsumeHealthPot, priority, true, 0f))
			{
				// We are in rune menu and back!
				EnableAllButtonsButArchSpellButton();
				// Clearing DisableThisFrame before enabling the spell bar lets it take input
				// again.
				spellbarUIRef.DisableThisFrame = false;
				spellbarUIRef.enabled = true;
			}
		}
		if (PlayerActions.Instance.InputCameFromGamePad)
		{
			// The left bumper on the runes page returns to the spells page. It resets the
			// selection to the first button, hides any active YIsDown indicator, locks the spell
			// bar and swaps the bumper hints.
			if (PlayerActions.Instance.InputDown(ControlActions.SpellChoiceLeft, priority) && controller != null && controller.runesMenu.activeSelf)
			{
				if (buttonsInMenu.Count > 0)
				{
					selected = 0;
				}
				if (YIsDown.Active != null)
				{
					YIsDown.Active.gameObject.SetActive(false);
				}
				controller.ShowSpellMenu();
				spellbarUIRef.enabled = false;
				rightBumberUI.SetActive(true);
				leftBumberUI.SetActive(false);
				for (int i = 0; i < SpellbarUIRefButtons.Count; i++)
				{
					SpellbarUIRefButtons[i].interactable = false;
				}
			}
			if (PlayerActions.Instance.InputDown(ControlActions.SpellChoiceRight, priority) && controller != null && controller.spellsMenu.activeSelf)
			{
				if (buttonsInMenu.Count > 0)
				{
					selected = 0;
					buttonsInMenu[selected].Button.Select();
				}
				bool run = false;
				// ShowRunesMenu reports through run whether the page actually switched. Only then
				// is the spell bar enabled and each of its images set to half alpha.
				controller.ShowRunesMenu(ref run);
				if (run)
				{
					if (YIsDown.Active != null)
					{
						YIsDown.Active.gameObject.SetActive(false);
					}
					spellbarUIRef.enabled = true;
					rightBumberUI.SetActive(false);
					leftBumberUI.SetActive(true);
					EnableAllButtonsButArchSpellButton();
					for (int i = 0; i < SpellbarUIRefButtons.Count; i++)
					{
						Image go = SpellbarUIRefButtons[i].GetComponent<Image>();
						Color color = go.color;
						color.a = 0.5f;
						go.color = color;
					}
				}
			}
		}
	}
	internal void Clear()
	{
		// While canRemove is false, RemoveButton ignores removals, so the list stays intact as the
		// loop destroys each button's GameObject. It is then emptied in one step.
		canRemove = false;
		for (int i = 0; i < buttonsInMenu.Count; i++)
		{
			Destroy(buttonsInMenu[i].gameObject);
		}

		canRemove = true;
		buttonsInMenu.Clear();
	}
	void SetTextOnSelected()
	{
		// A selected spell takes precedence over a selected arch spell when building the name and
		// description text.
		if (GameManager.Player.PlayerUI.Controller.CurrentlySelected != null)
		{
			buttonsInMenu[selected].YIndicator.SetActive(true);
			Spell spell = GameManager.Player.PlayerUI.Controller.CurrentlySelected;
			controller.SpellName.text = spell.ItemName;
			// Description lines are built in this order: element, optional second element, type,
			// cost with resource type, damage and channeling time.
			controller.DescriptionText.text = spell.Description + "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverElement] + " " +
				LocalizationKit.Instance[(TextMarker)spell.Element];
			if (spell.SecondElement != SpellElement.None)
			{
				controller.DescriptionText.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverSecondElement] + " " + LocalizationKit.Instance[(TextMarker)spell.SecondElement];
			}
			// For any language other than English, the decimal point in the channeling time
			// becomes a comma, so "1.5" shows as "1,5".
			string tiedChannelingTime = spell.SpellPrefab.ChannelingTime.ToString();
			if (LocalizationKit.Instance.ChosenLanguage != Languages.SettingsEnglish)
			{
				tiedChannelingTime = tiedChannelingTime.Replace('.', ',');
			}
			controller.DescriptionText.text +=
				"\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverType] + " " + LocalizationKit.Instance[(TextMarker)spell.Type] +
				"\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverResourceCost] + " " + spell.ResourceCost + " " + LocalizationKit.Instance[(TextMarker)spell.ResourceType] +
				"\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverDamage] + " " + spell.SpellPrefab.Damage +
				"\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverChannelingTime] + " " + tiedChannelingTime;
		}
		else if (GameManager.Player.PlayerUI.Controller.SelectedArchSpell)
		{
			buttonsInMenu[selected].YIndicator.SetActive(true);
			controller.SpellName.text = GameManager.Player.PlayerUI.Controller.SelectedArchSpell.ItemName;
			controller.DescriptionText.text = "\n" + GameManager.Player.PlayerUI.Controller.SelectedArchSpell.Description;
		}
	}
	void EnableAllButtonsButArchSpellButton()
	{
		// Enable all but archspell.
		for (int i = 0; i < SpellbarUIRefButtons.Count; i++)
		{
			SpellbarUIRefButtons[i].interactable = true;
		}
		// Only when there are exactly five buttons is the fifth treated as the arch slot and
		// locked. Any other count leaves all of them enabled.
		if (SpellbarUIRefButtons.Count == 5)
		{
			SpellbarUIRefButtons[4].interactable = false;
		}
	}
	public override void AddButton(AddToButtonContainer button)
	{
		base.AddButton(button);
		// Forces DoStart to regrid on the next Update, since the base re-sort may have shifted
		// indexes.
		started = false;
	}
	public override void RemoveButton(AddToButtonContainer button)
	{
		base.RemoveButton(button);
		// Reset to 0 so selected cannot point past the shortened list.
		selected = 0;
		started = false;
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		if (controller != null)
		{
			// CanChangeText stays false after enabling until the first d-pad or stick move sets
			// it.
			controller.CanChangeText = false;
		}
		// Subscribed here and removed in OnDisable, so ReadingControllerInput reruns DoStart only
		// while this component is enabled.
		PlayerActions.Instance.ReadingControllerInput += DoStart;
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		started = false;
		selected = 0;
		PlayerActions.Instance.ReadingControllerInput -= DoStart;
	}
}
