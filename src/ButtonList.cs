using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class ButtonList : ButtonContainer
{
	/// <summary>
	/// The setter does no range check. Update clamps the value to the last button before it
	/// indexes buttonsInMenu[selected].
	/// </summary>
	public int Selected
	{
		set { selected = value; }
	}
	public List<AddToButtonContainer> ButtonsInMenu
	{
		get { return buttonsInMenu; }
	}
	/// <summary>
	/// For a main menu, priority is claimed one frame late so it wins over containers enabled in
	/// the same frame.
	/// </summary>
	private void Start()
	{
		// This ensures that the selected button is decided when we are checking for to assign ownings.
		if (isMainMenu)
		{
			StartCoroutine(SetControlIDDelayed());
		}
	}
	private IEnumerator SetControlIDDelayed()
	{
		yield return null;
		PlayerActions.Instance.OldPriority = 0;
		PlayerActions.Instance.CurrentPriority = priority;
	}
	private void Update()
	{
		if (buttonsInMenu.Count > 0 && PlayerActions.Instance.InputCameFromGamePad) //No I dont know why the counter goes above 0. but if I simply do buttonsInMenu[selected]. it crashes the game!
		{
			// Up and Down wrap around the vertical list at both ends.
			if (PlayerActions.Instance.InputDown(ControlActions.DpadDown, priority) || leftStickReading.Down)
			{
				selected++;
				if (selected >= buttonsInMenu.Count)
				{
					selected = 0;
				}
			}
			if (PlayerActions.Instance.InputDown(ControlActions.DpadUp, priority) || leftStickReading.Up)
			{
				selected--;
				if (selected < 0)
				{
					selected = buttonsInMenu.Count - 1;
				}
			}

			if (selected >= buttonsInMenu.Count)
			{
				selected = buttonsInMenu.Count - 1;
			}
			buttonsInMenu[selected].Button.Select();
			// Press X
			if (PlayerActions.Instance.InputDown(ControlActions.Interact, priority) && PlayerActions.Instance.InputCameFromGamePad && buttonsInMenu[selected].Button.interactable)
			{
				buttonsInMenu[selected].Button.onClick.Invoke();
			}
		}
	}
	public void DisabledAllButtons()
	{
		for (int i = 0; i < buttonsInMenu.Count; i++)
		{
			buttonsInMenu[i].Button.interactable = false;
		}
	}
	protected override void OnDisable()
	{
		base.OnDisable();
		// The stick reader is enabled together with the list, so it reads no input while the list
		// is disabled.
		leftStickReading.enabled = false;
	}
	protected override void OnEnable()
	{
		base.OnEnable();
		leftStickReading.enabled = true;
	}
}
