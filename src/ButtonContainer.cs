/*
 * Base for gamepad-driven button menus: keeps buttonsInMenu sorted by Priority and claims
 * PlayerActions input priority using the GameObject's instance ID. OnEnable saves CurrentPriority
 * into OldPriority and takes over, and OnDisable hands it back. ContainerManagement, subscribed
 * from Awake until OnDestroy, enables or disables the component on each ReadingControllerInput
 * event. Subclasses index buttonsInMenu with selected.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

[DisallowMultipleComponent]
public abstract class ButtonContainer : MonoBehaviour
{
	[SerializeField] protected int selected;
	[System.NonSerialized] protected int priority;
	[SerializeField] protected bool isMainMenu;
	internal int ButtonsInMenuCount => buttonsInMenu.Count;
	[SerializeField] protected LeftStickUIMovement leftStickReading;

	protected bool canRemove = true;

	protected List<AddToButtonContainer> buttonsInMenu = new List<AddToButtonContainer>();
	public virtual void AddButton(AddToButtonContainer button)
	{
		buttonsInMenu.Add(button);
		// The list is re-sorted by Priority after each add, so existing indexes can shift.
		buttonsInMenu = buttonsInMenu.OrderBy(b => b.Priority).ToList();
		if (ControlManager.Instance.HasBoundDeviceConnected == true)
		{
			buttonsInMenu[0].Button.Select();
			buttonsInMenu[0].Button.interactable = false;
			buttonsInMenu[0].Button.interactable = true;
		}
	}
	public virtual void RemoveButton(AddToButtonContainer button)
	{
		if (canRemove)
		{
			buttonsInMenu.Remove(button);
		}
	}

	protected virtual void Awake()
	{
		priority = gameObject.GetInstanceID();

		PlayerActions.Instance.ReadingControllerInput += ContainerManagement;
	}
	protected void OnDestroy()
	{
		PlayerActions.Instance.ReadingControllerInput -= ContainerManagement;
	}
	protected virtual void OnEnable()
	{
		PlayerActions.Instance.OldPriority = PlayerActions.Instance.CurrentPriority;
		PlayerActions.Instance.CurrentPriority = priority;

		// Input not from a gamepad disables the component. The exception is a main menu while a
		// bound device is connected, which stays enabled.
		if (PlayerActions.Instance.InputCameFromGamePad == false)
		{
			// Main menu when we have bound device but not on
			if (ControlManager.Instance.HasBoundDeviceConnected == true && isMainMenu)
			{
				Debug.Log("Main menu with device");
				return;
			}
			else
				this.enabled = false;
		}
	}
	protected void ContainerManagement(bool obj)
	{
		// A destroyed Unity object compares equal to null here. In that case the handler
		// unsubscribes itself.
		if (this != null)
		{
			if (GameManager.Player != null)
			{
				if (obj)
				{
					// Bad solution. If PlayerUI is active and one if the 3 runesary does then we close spellbook from the foreground.
					if (GameManager.Player.PlayerUI.Controller != null && GameManager.Player.PlayerUI.Controller.gameObject.activeSelf == true)
						if (GameManager.Player.PlayerUI.Controller.runesMenu.activeSelf == true || GameManager.Player.PlayerUI.Controller.spellsMenu.activeSelf == true)
							if (gameObject.name == "SpellbookController" || gameObject.name == "RunesOnSpellGrid" || gameObject.name == "UIForeground")
								GameManager.Player.PlayerUI.Controller.CloseSpellbook();

					// With a player present, true enables the component, first closing the
					// spellbook for the three named objects; false changes nothing.
					enabled = true;
				}
			}
			else
			{
				// Without a player, enabled simply follows the event's argument.
				this.enabled = obj;
			}
		}
		else
		{
			PlayerActions.Instance.ReadingControllerInput -= ContainerManagement;
		}
	}
	protected virtual void OnDisable()
	{
		if (!isMainMenu)
			selected = 0;
		// Only one earlier priority is saved. It is restored only when OldPriority is not this
		// container's own priority.
		if (PlayerActions.Instance.OldPriority != priority)
			PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority;
	}
}
