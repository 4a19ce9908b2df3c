/*
 * Lets a gamepad or left stick move a selection through SelectableBase buttons laid out in a grid
 * of maxX columns, keeping the current one selected and invoking it on Interact. Buttons register
 * through Add and Remove; DoStart, run from Update after Add, Remove or enabling and on
 * ReadingControllerInput, numbers them row by row in Priority order. On Awake a container blocks
 * menu changes on its MenuController, or else disables its MasterController, until it is
 * destroyed. A container with other set is a nested menu: it deactivates other, reads input at the
 * shared current priority and destroys itself on MenuReturn. A container without other claims the
 * shared priority while enabled and puts back the previous one when disabled.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class SelectableContainer : MonoBehaviour
{
    /// <summary>
    /// Number of columns per grid row; DoStart starts a new row after this many buttons and Right
    /// wraps within a row with it.
    /// </summary>
    [SerializeField]
    private int maxX = 3;

    /// <summary>
    /// Index into buttonsInMenu of the button that gets selected each frame.
    /// </summary>
    [SerializeField] protected int selected;
    /// <summary>
    /// Input priority this container reads at; set from the instance ID in Awake, so each container
    /// has its own.
    /// </summary>
    [System.NonSerialized]
    protected int priority;

    /// <summary>
    /// The container this one opens over; whether it is set decides how Awake, OnEnable, OnDisable,
    /// OnDestroy and Update treat this container.
    /// </summary>
    [SerializeField] private SelectableContainer other;
    /// <summary>
    /// Kept sorted by SelectableBase.Priority, so a button's ListIndex matches its position here
    /// once DoStart has run.
    /// </summary>
    protected List<SelectableBase> buttonsInMenu = new List<SelectableBase>();

    [SerializeField] protected LeftStickUIMovement leftStickReading;
  
    [SerializeField]
    private Sprite openArrow;
    [SerializeField]
    private Sprite closedArrow;
    [SerializeField]
    private Image arrowImage;

    [SerializeField] private MenuController controller;
    [SerializeField] private MasterController masterController;

    /// <summary>
    /// Cleared by a nested container's Awake and set again in its OnDestroy; while false, a
    /// top-level container stops navigating.
    /// </summary>
    internal bool Active = true;
    /// <summary>
    /// False whenever the button list or enable state changed since Update last rebuilt the grid.
    /// </summary>
    private bool started;

    /// <summary>
    /// Adding a button re-sorts the list and, when a bound device is connected, selects the first
    /// button in Priority order.
    /// </summary>
    public void Add(SelectableBase selectable)
    {
        started = false;
        buttonsInMenu.Add(selectable);
        // OrderBy is stable, so buttons with equal Priority keep their order of registration.
        buttonsInMenu = buttonsInMenu.OrderBy(b => b.Priority).ToList();
        if (ControlManager.Instance.HasBoundDeviceConnected)
        {
            buttonsInMenu[0].Selectable.Select();
            // Flipping interactable off and on right after Select makes the Selectable run its
            // visual state transition again.
            buttonsInMenu[0].Selectable.interactable = false;
            buttonsInMenu[0].Selectable.interactable = true;
        }
    }

    public void Remove(SelectableBase selectable)
    {
        buttonsInMenu.Remove(selectable);
        // Clearing started makes the next Update rebuild ListIndex and grid positions.
        started = false;
    }

    /// <summary>
    /// Only one of controller and masterController is blocked here, controller when set and
    /// otherwise masterController; OnDestroy releases each one that is set.
    /// </summary>
    void Awake()
    {
        priority = GetInstanceID();
        if (controller != null)
        {
            controller.CanChangeMenu = false;
        }
        else if (masterController != null)
        {
            masterController.enabled = false;
        }

        // Opening over another container stops that one from navigating and shows the open arrow
        // at 8 by 10, the same sizes the dropdown arrow uses.
        if (other != null)
        {
            other.Active = false;
            arrowImage.rectTransform.sizeDelta = new Vector2(8, 10);
            arrowImage.sprite = openArrow;
        }

        // Subscribed for the whole lifetime, unlike DoStart, so the event can re-enable the
        // container while it is disabled.
        PlayerActions.Instance.ReadingControllerInput += ContainerManagement;
    }

    /// <summary>
    /// Enables the container when input is read from a controller and disables it otherwise.
    /// </summary>
    private void ContainerManagement(bool obj)
    {
        enabled = obj;
    }

    /// <summary>
    /// Enabling forces a grid rebuild, lets a top-level container take over the shared priority,
    /// and turns the component straight back off if the last input was not from a gamepad.
    /// </summary>
    void OnEnable()
    {
        started = false;
        if (other == null)
        {
            PlayerActions.Instance.OldPriority = PlayerActions.Instance.CurrentPriority;
            PlayerActions.Instance.CurrentPriority = priority; // ID for distinguishing different priority levels
        }
        PlayerActions.Instance.ReadingControllerInput += DoStart;
        enabled = PlayerActions.Instance.InputCameFromGamePad;
    }

    /// <summary>
    /// A top-level container puts back the priority saved in PlayerActions.OldPriority, which holds
    /// only one earlier value.
    /// </summary>
    void OnDisable()
    {
        if (other == null)
        {
            PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority; // ID for distinguishing different priority levels
        }
        PlayerActions.Instance.ReadingControllerInput -= DoStart;
    }

    /// <summary>
    /// A nested container hands navigation back to other and shows the closed arrow at 9 by 8; any
    /// container then releases whichever of controller and masterController are set.
    /// </summary>
    void OnDestroy()
    {
        if (other != null)
        {
            other.Active = true;
            arrowImage.rectTransform.sizeDelta = new Vector2(9, 8);
            arrowImage.sprite = closedArrow;
        }

        if (controller != null)
        {
            controller.CanChangeMenu = true;
        }
        if (masterController != null)
        {
            masterController.enabled = true;
        }

        PlayerActions.Instance.ReadingControllerInput -= ContainerManagement;
    }

    /// <summary>
    /// With controller true, gives each button its ListIndex and a row-major grid cell; with maxX 3
    /// and seven buttons the cells run (0,0),(1,0),(2,0),(0,1),(1,1),(2,1),(0,2). With false it
    /// leaves the layout as it is.
    /// </summary>
    private void DoStart(bool controller)
    {
        if (controller)
        {
            var x = 0;
            var y = 0;
            for (var i = 0; i < buttonsInMenu.Count; i++)
            {
                buttonsInMenu[i].ListIndex = i;
                buttonsInMenu[i].PosInMenuGrid = new Vector2Int(x, y);
                x++;
                if (x == maxX)
                {
                    y++;
                    x = 0;
                }
            }
        }
    }

    /// <summary>
    /// Each frame applies at most one step per direction in the order Down, Up, Right, Left, so
    /// several pressed together chain, then selects the resulting button and invokes it on
    /// Interact.
    /// </summary>
    void Update()
    {
        // A top-level container reads input at its own priority and only while no nested container
        // has cleared Active.
        if (Active && other == null)
        {
            if (!started)
            {
                DoStart(true);
                started = true;
            }

            // Navigation and invoking run only with buttons present, the UI manager allowing
            // reaction and the last input from a gamepad.
            if (buttonsInMenu.Count > 0 && !UIManager.Instance.DontLetAgentReact && PlayerActions.Instance.InputCameFromGamePad)
            {
                // A button removed since the last frame may leave selected past the end.
                if (selected >= buttonsInMenu.Count)
                {
                    selected = buttonsInMenu.Count - 1;
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadDown, priority, true) || leftStickReading.Down)
                {
                    if (buttonsInMenu.Any(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid + new Vector2Int(0, 1)))
                    {
                        selected = buttonsInMenu.Find(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid + new Vector2Int(0, 1)).ListIndex;
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y + 1))
                    {
                        // With no cell directly below but a next row present, the rightmost button
                        // of that shorter row is taken: with seven buttons in three columns, index
                        // 5 at (2,1) goes to index 6 at (0,2).
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y + 1).ToArray();
                        var x = -1;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x)
                            {
                                selected = arr[i].ListIndex;
                                x = buttonsInMenu[selected].PosInMenuGrid.x;
                            }
                        }
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == 0 && b.PosInMenuGrid.x == buttonsInMenu[selected].PosInMenuGrid.x))
                    {
                        // On the bottom row Down wraps to the same column in row 0, so index 6 at
                        // (0,2) goes to index 0.
                        selected = buttonsInMenu.Find(b => b.PosInMenuGrid.y == 0 && b.PosInMenuGrid.x == buttonsInMenu[selected].PosInMenuGrid.x).ListIndex;
                    }
                    else
                    {
                        // Failing that, the row-0 button with the highest ListIndex is taken.
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == 0).ToArray();
                        var x = arr[0];
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].ListIndex > x.ListIndex)
                            {
                                x = arr[i];
                            }
                        }
                        selected = x.ListIndex;
                    }
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadUp, priority, true) || leftStickReading.Up)
                {
                    // Up from row 0 wraps to the bottom row and takes the button with the nearest
                    // column, ties going to the later one; with eight buttons in three columns,
                    // index 2 at (2,0) goes to index 7 at (1,2).
                    if (buttonsInMenu[selected].PosInMenuGrid.y == 0)
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu.Max(bu => bu.PosInMenuGrid.y)).ToArray();
                        var x = buttonsInMenu[selected].PosInMenuGrid.x;
                        var dist = int.MaxValue;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (System.Math.Abs(x - arr[i].PosInMenuGrid.x) <= dist)
                            {
                                dist = System.Math.Abs(x - arr[i].PosInMenuGrid.x);
                                selected = arr[i].ListIndex;
                            }
                        }
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid - new Vector2Int(0, 1)))
                    {
                        // Otherwise Up takes the cell directly above, or failing that the
                        // rightmost button of the row above.
                        selected = buttonsInMenu.Find(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid - new Vector2Int(0, 1)).ListIndex;
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y - 1))
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y - 1).ToArray();
                        var x = -1;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x)
                            {
                                x = arr[i].PosInMenuGrid.x;
                                selected = arr[i].ListIndex;
                            }
                        }
                    }
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadRight, priority, true) || leftStickReading.Right)
                {
                    // In the last column Right wraps to column 0 of the same row by stepping back
                    // maxX - 1: with maxX 3, index 5 at (2,1) goes to index 3.
                    if((buttonsInMenu[selected].PosInMenuGrid.x + 1) % maxX == 0)
                    {
                        selected += 1 - maxX;
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y))
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y).ToArray();
                        // Elsewhere the next button is taken, but the last button of a shorter
                        // last row wraps to that row's first; with eight buttons index 7 at (1,2)
                        // goes to index 6.
                        if (buttonsInMenu[selected] == arr[arr.Length - 1])
                        {
                            selected = arr[0].ListIndex;
                        }
                        else
                        {
                            selected++;
                        }
                    }
                    else if (buttonsInMenu[selected].PosInMenuGrid.y == buttonsInMenu.Max(b => b.PosInMenuGrid.y))
                    {
                        // Takes the rightmost bottom-row button other than the current one.
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu.Max(bu => bu.PosInMenuGrid.y)).ToArray();
                        var x = -1;
                        var current = selected;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x && buttonsInMenu[current] != arr[i])
                            {
                                selected = arr[i].ListIndex;
                                x = buttonsInMenu[selected].PosInMenuGrid.x;
                            }
                        }
                    }
                    else
                    {
                        // Otherwise Right moves to the next button in list order.
                        selected++;
                    }
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadLeft, priority, true) || leftStickReading.Left)
                {
                    // Left from column 0 wraps to the rightmost button of the same row, so index 3
                    // at (0,1) goes to index 5; elsewhere it steps to the previous button, which
                    // is in the same row.
                    if (buttonsInMenu[selected].PosInMenuGrid.x == 0)
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y).ToArray();
                        var x = -1;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x)
                            {
                                selected = arr[i].ListIndex;
                                x = buttonsInMenu[selected].PosInMenuGrid.x;
                            }
                        }
                    }
                    else
                    {
                        selected--;
                    }
                }

                // Select runs every frame, so the chosen button is selected again even if
                // something else took selection meanwhile.
                buttonsInMenu[selected].Selectable.Select();

                // Interact invokes the button the moves above have just landed on, in the same
                // frame.
                if(PlayerActions.Instance.InputDown(ControlActions.Interact, priority, true) && PlayerActions.Instance.InputCameFromGamePad)
                {
                    buttonsInMenu[selected].Invoke();
                }
            }
        }
        else if(other != null)
        {
            // A nested container navigates whether or not Active is set, and rebuilds its grid the
            // same way.
            if (!started)
            {
                DoStart(true);
                started = true;
            }

            if (buttonsInMenu.Count > 0 && !UIManager.Instance.DontLetAgentReact && PlayerActions.Instance.InputCameFromGamePad)
            {
                // A button removed since the last frame may leave selected past the end.
                if (selected >= buttonsInMenu.Count)
                {
                    selected = buttonsInMenu.Count - 1;
                }
                // Same moves as the top-level branch, but input is read at PlayerActions' current
                // priority, which a nested container does not change in OnEnable.
                if (PlayerActions.Instance.InputDown(ControlActions.DpadDown, PlayerActions.Instance.CurrentPriority, true) || leftStickReading.Down)
                {
                    if (buttonsInMenu.Any(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid + new Vector2Int(0, 1)))
                    {
                        selected = buttonsInMenu.Find(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid + new Vector2Int(0, 1)).ListIndex;
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y + 1))
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y + 1).ToArray();
                        var x = -1;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x)
                            {
                                selected = arr[i].ListIndex;
                                x = buttonsInMenu[selected].PosInMenuGrid.x;
                            }
                        }
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == 0 && b.PosInMenuGrid.x == buttonsInMenu[selected].PosInMenuGrid.x))
                    {
                        selected = buttonsInMenu.Find(b => b.PosInMenuGrid.y == 0 && b.PosInMenuGrid.x == buttonsInMenu[selected].PosInMenuGrid.x).ListIndex;
                    }
                    else
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == 0).ToArray();
                        var x = arr[0];
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].ListIndex > x.ListIndex)
                            {
                                x = arr[i];
                            }
                        }
                        selected = x.ListIndex;
                    }
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadUp, PlayerActions.Instance.CurrentPriority, true) || leftStickReading.Up)
                {
                    if (buttonsInMenu[selected].PosInMenuGrid.y == 0)
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu.Max(bu => bu.PosInMenuGrid.y)).ToArray();
                        var x = buttonsInMenu[selected].PosInMenuGrid.x;
                        int dist = int.MaxValue;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (System.Math.Abs(x - arr[i].PosInMenuGrid.x) <= dist)
                            {
                                dist = System.Math.Abs(x - arr[i].PosInMenuGrid.x);
                                selected = arr[i].ListIndex;
                            }
                        }
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid - new Vector2Int(0, 1)))
                    {
                        selected = buttonsInMenu.Find(b => b.PosInMenuGrid == buttonsInMenu[selected].PosInMenuGrid - new Vector2Int(0, 1)).ListIndex;
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y - 1))
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y - 1).ToArray();
                        var x = -1;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x)
                            {
                                x = arr[i].PosInMenuGrid.x;
                                selected = arr[i].ListIndex;
                            }
                        }
                    }
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadRight, PlayerActions.Instance.CurrentPriority, true) || leftStickReading.Right)
                {
                    if ((buttonsInMenu[selected].PosInMenuGrid.x + 1) % maxX == 0)
                    {
                        selected += 1 - maxX;
                    }
                    else if (buttonsInMenu.Any(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y))
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y).ToArray();
                        if (buttonsInMenu[selected] == arr[arr.Length - 1])
                        {
                            selected = arr[0].ListIndex;
                        }
                        else
                        {
                            selected++;
                        }
                    }
                    else if (buttonsInMenu[selected].PosInMenuGrid.y == buttonsInMenu.Max(b => b.PosInMenuGrid.y))
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu.Max(bu => bu.PosInMenuGrid.y)).ToArray();
                        var x = -1;
                        var current = selected;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x && buttonsInMenu[current] != arr[i])
                            {
                                selected = arr[i].ListIndex;
                                x = buttonsInMenu[selected].PosInMenuGrid.x;
                            }
                        }
                    }
                    else
                    {
                        selected++;
                    }
                }
                if (PlayerActions.Instance.InputDown(ControlActions.DpadLeft, PlayerActions.Instance.CurrentPriority, true) || leftStickReading.Left)
                {
                    if (buttonsInMenu[selected].PosInMenuGrid.x == 0)
                    {
                        var arr = buttonsInMenu.Where(b => b.PosInMenuGrid.y == buttonsInMenu[selected].PosInMenuGrid.y).ToArray();
                        var x = -1;
                        for (var i = 0; i < arr.Length; i++)
                        {
                            if (arr[i].PosInMenuGrid.x > x)
                            {
                                selected = arr[i].ListIndex;
                                x = buttonsInMenu[selected].PosInMenuGrid.x;
                            }
                        }
                    }
                    else
                    {
                        selected--;
                    }
                }

                buttonsInMenu[selected].Selectable.Select();

                if (PlayerActions.Instance.InputDown(ControlActions.Interact, PlayerActions.Instance.CurrentPriority, true) && PlayerActions.Instance.InputCameFromGamePad)
                {
                    buttonsInMenu[selected].Invoke();
                }
                // MenuReturn closes the nested menu by destroying its GameObject; OnDestroy then
                // reactivates other and releases the menu controllers.
                if (PlayerActions.Instance.InputDown(ControlActions.MenuReturn, PlayerActions.Instance.CurrentPriority, true) && PlayerActions.Instance.InputCameFromGamePad)
                {
                    Destroy(gameObject);
                }
            }
        }
    }
}
