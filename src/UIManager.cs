
/*
 * Keeps a stack of open UI agents. The most recently added agent is closed by the menu-return
 * input, and a cast delay starts once the last agent closes. It also keeps the latest strong
 * analog direction for menu navigation.
 */
using System;
using System.Collections.Generic;


using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.EventSystems;
/// <summary>
/// Contains all events and objects that are relevant
/// for the start menu
/// </summary>
public class UIManager : UnitySingleton<UIManager>
{
	#region Properties

	public float CastDelay { get; set; }
	public float EscapeDelay { get; set; }
	public bool SceneChangeing { get; set; }
	/// <summary>
	/// True only while no agent is open.
	/// </summary>
	public bool EnabledDialouge { get => activeAgents.Count == 0; }

	#endregion Properties

	#region Methods

	/// <summary>
	/// Adds a UIAgent to the dictionary of active UIAgents
	/// </summary>
	public void AddUIAgent(UIAgent agent)
	{
		// Duplicates are ignored; adding an agent arms delayCasting, so the cast delay starts once
		// every agent has closed.
		if (!activeAgents.Contains(agent))
		{
			activeAgents.Add(agent);
			delayCasting = true;
		}
	}

	/// <summary>
	/// Removes a UIAgent from the dictionary of active UIAgents
	/// </summary>
	public void RemoveUIAgent(UIAgent agent)
	{
		if (activeAgents.Contains(agent))
		{
			activeAgents.Remove(agent);
		}
	}

	#endregion Methods

	#region Fields

	private bool delayCasting;

	internal bool DontLetAgentReact;

	private List<UIAgent> activeAgents = new List<UIAgent>();

	internal Vector2 UIAnalogMovement;

	#endregion Fields

#region General

	private void Update()
	{

		// Only stick input beyond 0.45 on either axis is stored, so UIAnalogMovement keeps the
		// last such value after the stick returns to centre.
		if (PlayerActions.Instance.Move.X >= .45f || PlayerActions.Instance.Move.X <= -.45f || PlayerActions.Instance.Move.Y >= .45f || PlayerActions.Instance.Move.Y <= -.45f)
		{
			UIAnalogMovement = PlayerActions.Instance.Move;
		}
		if(EscapeDelay > 0)
			EscapeDelay -= Time.unscaledDeltaTime;


		if (activeAgents.Count == 0 && delayCasting)
		{
			delayCasting = false;
			CastDelay = .9f;
		}

		// The 0.9-second delay drops to 0.2 on any frame where the left mouse button is not held,
		// so releasing the button cuts the wait short.
		if (!Input.GetMouseButton(0) && CastDelay > .2f)
		{
			CastDelay = .2f;
		}

		if(CastDelay >= 0)
		CastDelay -= Time.deltaTime;

		// Stops the topmost agent only when no reaction block, escape delay or scene change
		// applies and that agent is not a dialogue.
		if(!DontLetAgentReact && EscapeDelay <= 0 && !SceneChangeing && activeAgents.Count > 0 && PlayerActions.Instance.InputDown(ControlActions.MenuReturn, PlayerActions.Instance.CurrentPriority) && !activeAgents[activeAgents.Count - 1].IsDialouge)
        {
			activeAgents[activeAgents.Count - 1].Stop();
        }
    }

#endregion General
}
