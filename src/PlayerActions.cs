/*
 * Sets up game input on top of InControl. ControlManager tracks attached devices and picks the one
 * whose input PlayerActions reads. PlayerActions defines the named actions, their keyboard, mouse
 * and controller bindings, and the rules for reading presses. ControlManager.Init must run during
 * play to publish its static Instance and subscribe to attach and detach events; whenever it binds
 * a device it pushes it into PlayerActions.Instance.Device, which creates the action set on first
 * access. Callers read input by ControlActions keys, gated by a paused-action list, a shared
 * cooldown in WaitForSeceonds and a CurrentPriority that must equal the caller's priority.
 */
using InControl;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "ControlManager", menuName = "Managers")]
public class ControlManager : ScriptableObject
{
    /// <summary>
    /// Device whose input is routed to PlayerActions; when nothing is attached at Init it falls
    /// back to InputManager.ActiveDevice without telling PlayerActions.
    /// </summary>
    [NonSerialized] internal InputDevice BoundDevice;
    /// <summary>
    /// Attached devices in attach order; index 0 is the one bound whenever a new device has to be
    /// chosen.
    /// </summary>
    [NonSerialized] private List<InputDevice> devices = new List<InputDevice>();
    /// <summary>
    /// True while BoundDevice came from the devices list; cleared when that device detaches.
    /// </summary>
    [NonSerialized] internal bool HasBoundDeviceConnected;

    /// <summary>
    /// Assigned only by Init and cleared in OnDestroy, so Instance is null before Init runs or when
    /// Init ran outside play mode.
    /// </summary>
    private static ControlManager instance;
    internal static ControlManager Instance
    {
        get
        {
            return instance;
        }
    }

    public void Init()
    {
        // In edit mode nothing happens, so no static instance or device handlers are registered on
        // the asset.
        if (Application.isPlaying)
        {
            instance = this;
            if (InputManager.Devices.Count > 0)
            {
                // Example: with two controllers attached, both are stored and the first one
                // reported by InputManager.Devices becomes BoundDevice.
                devices.AddRange(InputManager.Devices);
                HasBoundDeviceConnected = true;
                BoundDevice = devices[0];
                PlayerActions.Instance.Device = BoundDevice;
            }
            else
            {
                // No devices attached: HasBoundDeviceConnected stays false, and the active device
                // is bound only here, not in PlayerActions.
                BoundDevice = InputManager.ActiveDevice;
            }

            // From here on, the devices list follows hot-plugging through these two handlers.
            InputManager.OnDeviceAttached += AttachedDevice;
            InputManager.OnDeviceDetached += DetachedDevice;
        }
    }

    /// <summary>
    /// Removes the device and, if it was the bound one, rebinds to the oldest remaining device.
    /// When none remain, it pauses the game unless the scene at build index 1 is MainMenu,
    /// IntroImage or Loading.
    /// </summary>
    private void DetachedDevice(InputDevice device)
    {
        devices.Remove(device);
        if(BoundDevice == device)
        {
            HasBoundDeviceConnected = false;
            if (devices.Count > 0)
            {
                BoundDevice = devices[0];
                HasBoundDeviceConnected = true;
                PlayerActions.Instance.Device = BoundDevice;
            }
            else
            {
                if(SceneManager.GetSceneAt(1).name != "MainMenu")
                {
                    if (SceneManager.GetSceneAt(1).name != "IntroImage")
                    {
                        // A timeScale of 0 is treated as already paused, so TogglePause, which
                        // would flip the state, is not called.
                        if(SceneManager.GetSceneAt(1).name != "Loading" && Time.timeScale != 0f)
                        {
                            UnitySingleton<GameManager>.Instance.TogglePause();
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Only a device that arrives when the list was empty is bound automatically; later ones wait
    /// as fallbacks. Example: pad A attaches, count becomes 1 and A is bound; pad B attaches, count
    /// becomes 2 and A stays bound.
    /// </summary>
    private void AttachedDevice(InputDevice device)
    {
        devices.Add(device);
        if (devices.Count == 1)
        {
            BoundDevice = devices[0];
            HasBoundDeviceConnected = true;
            PlayerActions.Instance.Device = BoundDevice;
        }
    }

    private void OnDestroy()
    {
        // Keeps the static reference from pointing at a destroyed asset.
        instance = null;
    }
}
public class PlayerActions : PlayerActionSet
{    
    /// <summary>
    /// Outside code reaches these through ControlActions keys in inputsDictionary, or through the
    /// Move and Aim composites for the move and aim directions.
    /// </summary>
    private PlayerAction save;
    private PlayerAction aimBack;
    private PlayerAction aimLeft;
    private PlayerAction aimRight;
    private PlayerAction aimFront;
    private PlayerAction moveBack;
    private PlayerAction moveLeft;
    private PlayerAction spellOne;
    private PlayerAction spellTwo;
    private PlayerAction interact;
    private PlayerAction archSpell;
    private PlayerAction moveRight;
    private PlayerAction moveFront;
    private PlayerAction spellFour;
    private PlayerAction menuReturn;
    private PlayerAction toggleMenu;
    private PlayerAction spellThree;
    private PlayerAction menuMoveUp;
    private PlayerAction menuDPadUp;
    private PlayerAction menuDPadDown;
    private PlayerAction menuDPadLeft;
    private PlayerAction menuMoveLeft;
    private PlayerAction menuMoveDown;
    private PlayerAction menuDPadRight;
    private PlayerAction menuMoveRight;
    private PlayerAction centerToPlayer;
    private PlayerAction consumeManaPot;
    private PlayerAction spellChoiceLeft;
    private PlayerAction spellChoiceRight;
    private PlayerAction consumeHealthPot;
    private PlayerAction resetControllerIndicatorPos;

    /// <summary>
    /// Lookups use the indexer, so a ControlActions key with no entry throws KeyNotFoundException
    /// in InputDown, InputDownIgnorePause and InputHeld.
    /// </summary>
    private Dictionary<ControlActions, PlayerAction> inputsDictionary;

    /// <summary>
    /// Dash and CastSpell are read directly by other code instead of through inputsDictionary, so
    /// pausing, cooldown and priority do not apply to them.
    /// </summary>
    internal PlayerAction Dash;
    internal int OldPriority;
    /// <summary>
    /// Cooldown in seconds: while above zero, InputDown returns false for every action. A
    /// successful InputDown or InputDownIgnorePause sets it.
    /// </summary>
    internal float WaitForSeceonds;
    internal PlayerAction CastSpell;
    /// <summary>
    /// InputDown and InputHeld report input only to callers passing this exact value; any other
    /// priority gets false.
    /// </summary>
    internal int CurrentPriority;

    /// <summary>
    /// Each composite is built from four direction actions and is replaced whenever SetControlType
    /// runs.
    /// </summary>
    internal PlayerTwoAxisAction Aim;
    internal PlayerTwoAxisAction Move;

    /// <summary>
    /// Changed only by InputChanged, so it tracks the last input source only while someone listens
    /// to ReadingControllerInput.
    /// </summary>
    internal bool InputCameFromGamePad;

    /// <summary>
    /// Raised on a change of source, not on every input: true when controller input follows
    /// keyboard or mouse, false the other way round.
    /// </summary>
    private event Action<bool> readingControllerInput;
    internal  event Action<bool> ReadingControllerInput
    {
        add
        {
            readingControllerInput += value;
        }
        remove
        {
            readingControllerInput -= value;
        }
    }

    private static PlayerActions instance;
    /// <summary>
    /// The first reader, such as ControlManager binding a device or any input query, runs the
    /// private constructor and gets the default bindings.
    /// </summary>
    internal static PlayerActions Instance
    {
        get
        {
            if(instance == null)
            {
                instance = new PlayerActions();
            }
            return instance;
        }
    }

    /// <summary>
    /// Rebuilds every binding for the keyboard layout in LocalizationKit: it clears all actions,
    /// adds that layout's defaults, creates new Move and Aim composites and refills
    /// inputsDictionary.
    /// </summary>
    public void SetControlType()
    {
        inputsDictionary.Clear();

        save.ClearBindings();
        aimBack.ClearBindings();
        aimLeft.ClearBindings();
        aimRight.ClearBindings();
        aimFront.ClearBindings();
        moveBack.ClearBindings();
        moveLeft.ClearBindings();
        spellOne.ClearBindings();
        spellTwo.ClearBindings();
        interact.ClearBindings();
        archSpell.ClearBindings();
        moveRight.ClearBindings();
        moveFront.ClearBindings();
        spellFour.ClearBindings();
        menuReturn.ClearBindings();
        toggleMenu.ClearBindings();
        spellThree.ClearBindings();
        menuMoveUp.ClearBindings();
        menuDPadUp.ClearBindings();
        menuDPadDown.ClearBindings();
        menuDPadLeft.ClearBindings();
        menuMoveLeft.ClearBindings();
        menuMoveDown.ClearBindings();
        menuDPadRight.ClearBindings();
        menuMoveRight.ClearBindings();
        centerToPlayer.ClearBindings();
        consumeManaPot.ClearBindings();
        spellChoiceLeft.ClearBindings();
        spellChoiceRight.ClearBindings();
        consumeHealthPot.ClearBindings();
        resetControllerIndicatorPos.ClearBindings();

        Dash.ClearBindings();
        CastSpell.ClearBindings();

        //Keyboard custom binding selection.
        switch (LocalizationKit.Instance.SelctedKeyboard)
        {
            // QWERTY repeats the constructor's defaults exactly. A layout value matching neither
            // case leaves every action without bindings and keeps the old Move and Aim objects.
            case KeyboardSelections.QWERTY:

                toggleMenu.AddDefaultBinding(Key.Escape);
                toggleMenu.AddDefaultBinding(InputControlType.Command);

                menuReturn.AddDefaultBinding(Key.Escape);
                menuReturn.AddDefaultBinding(InputControlType.Action2);

                menuMoveUp.AddDefaultBinding(InputControlType.DPadUp);
                menuMoveUp.AddDefaultBinding(InputControlType.LeftStickUp);

                menuMoveLeft.AddDefaultBinding(InputControlType.DPadLeft);
                menuMoveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

                menuMoveDown.AddDefaultBinding(InputControlType.DPadDown);
                menuMoveDown.AddDefaultBinding(InputControlType.LeftStickDown);

                menuMoveRight.AddDefaultBinding(InputControlType.DPadRight);
                menuMoveRight.AddDefaultBinding(InputControlType.LeftStickRight);

                menuDPadUp.AddDefaultBinding(InputControlType.DPadUp);
                menuDPadDown.AddDefaultBinding(InputControlType.DPadDown);
                menuDPadLeft.AddDefaultBinding(InputControlType.DPadLeft);
                menuDPadRight.AddDefaultBinding(InputControlType.DPadRight);
                
                interact.AddDefaultBinding(InputControlType.Action1);
                interact.AddDefaultBinding(Mouse.LeftButton);
                interact.AddDefaultBinding(Key.F);

                consumeManaPot.AddDefaultBinding(Key.E);
                consumeManaPot.AddDefaultBinding(InputControlType.Action3);

                consumeHealthPot.AddDefaultBinding(Key.Q);
                consumeHealthPot.AddDefaultBinding(InputControlType.Action4);

                save.AddDefaultBinding(Key.F5);
                save.AddDefaultBinding(InputControlType.Menu);

                spellChoiceRight.AddDefaultBinding(Mouse.PositiveScrollWheel);
                spellChoiceRight.AddDefaultBinding(InputControlType.LeftBumper);

                spellChoiceLeft.AddDefaultBinding(Mouse.NegativeScrollWheel);
                spellChoiceLeft.AddDefaultBinding(InputControlType.RightBumper);

                CastSpell.AddDefaultBinding(Mouse.LeftButton);
                CastSpell.AddDefaultBinding(InputControlType.RightTrigger);

                spellOne.AddDefaultBinding(Key.Key1);
                spellTwo.AddDefaultBinding(Key.Key2);
                spellThree.AddDefaultBinding(Key.Key3);
                spellFour.AddDefaultBinding(Key.Key4);
                archSpell.AddDefaultBinding(Mouse.RightButton);

                resetControllerIndicatorPos.AddDefaultBinding(InputControlType.RightStickButton);

                Dash.AddDefaultBinding(Key.Shift);
                Dash.AddDefaultBinding(InputControlType.LeftTrigger);

                // moveBack takes W and stick up and is passed last, as positive Y, so W or pushing
                // the stick up gives Move a positive Y value; moveFront with S is negative Y.
                moveBack.AddDefaultBinding(Key.W);
                moveBack.AddDefaultBinding(InputControlType.LeftStickUp);

                moveFront.AddDefaultBinding(Key.S);
                moveFront.AddDefaultBinding(InputControlType.LeftStickDown);

                moveLeft.AddDefaultBinding(Key.A);
                moveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

                moveRight.AddDefaultBinding(Key.D);
                moveRight.AddDefaultBinding(InputControlType.LeftStickRight);

                // A new composite replaces the previous one, so code holding the old Move object
                // no longer sees these bindings.
                Move = CreateTwoAxisPlayerAction(moveLeft, moveRight, moveFront, moveBack);
                Move.Sensitivity = 1f;
                
                aimBack.AddDefaultBinding(InputControlType.RightStickUp);

                aimFront.AddDefaultBinding(InputControlType.RightStickDown);

                aimLeft.AddDefaultBinding(InputControlType.RightStickLeft);

                aimRight.AddDefaultBinding(InputControlType.RightStickRight);

                Aim = CreateTwoAxisPlayerAction(aimLeft, aimRight, aimFront, aimBack);
                Aim.Sensitivity = 1f;
                break;
            // Differs from QWERTY only in three keys: Z moves back, Q moves left, and A rather
            // than Q consumes a health potion. Controller and mouse bindings are unchanged.
            case KeyboardSelections.AZERTY:
                toggleMenu.AddDefaultBinding(Key.Escape);
                toggleMenu.AddDefaultBinding(InputControlType.Command);

                menuReturn.AddDefaultBinding(Key.Escape);
                menuReturn.AddDefaultBinding(InputControlType.Action2);

                menuMoveUp.AddDefaultBinding(InputControlType.DPadUp);
                menuMoveUp.AddDefaultBinding(InputControlType.LeftStickUp);

                menuMoveLeft.AddDefaultBinding(InputControlType.DPadLeft);
                menuMoveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

                menuMoveDown.AddDefaultBinding(InputControlType.DPadDown);
                menuMoveDown.AddDefaultBinding(InputControlType.LeftStickDown);

                menuMoveRight.AddDefaultBinding(InputControlType.DPadRight);
                menuMoveRight.AddDefaultBinding(InputControlType.LeftStickRight);

                menuDPadUp.AddDefaultBinding(InputControlType.DPadUp);
                menuDPadDown.AddDefaultBinding(InputControlType.DPadDown);
                menuDPadLeft.AddDefaultBinding(InputControlType.DPadLeft);
                menuDPadRight.AddDefaultBinding(InputControlType.DPadRight);
                
                interact.AddDefaultBinding(InputControlType.Action1);
                interact.AddDefaultBinding(Mouse.LeftButton);
                interact.AddDefaultBinding(Key.F);

                consumeManaPot.AddDefaultBinding(Key.E);
                consumeManaPot.AddDefaultBinding(InputControlType.Action3);

                consumeHealthPot.AddDefaultBinding(Key.A);
                consumeHealthPot.AddDefaultBinding(InputControlType.Action4);

                save.AddDefaultBinding(Key.F5);
                save.AddDefaultBinding(InputControlType.Menu);

                spellChoiceRight.AddDefaultBinding(Mouse.PositiveScrollWheel);
                spellChoiceRight.AddDefaultBinding(InputControlType.LeftBumper);

                spellChoiceLeft.AddDefaultBinding(Mouse.NegativeScrollWheel);
                spellChoiceLeft.AddDefaultBinding(InputControlType.RightBumper);

                CastSpell.AddDefaultBinding(Mouse.LeftButton);
                CastSpell.AddDefaultBinding(InputControlType.RightTrigger);

                spellOne.AddDefaultBinding(Key.Key1);
                spellTwo.AddDefaultBinding(Key.Key2);
                spellThree.AddDefaultBinding(Key.Key3);
                spellFour.AddDefaultBinding(Key.Key4);
                archSpell.AddDefaultBinding(Mouse.RightButton);

                resetControllerIndicatorPos.AddDefaultBinding(InputControlType.RightStickButton);

                Dash.AddDefaultBinding(Key.Shift);
                Dash.AddDefaultBinding(InputControlType.LeftTrigger);

                moveBack.AddDefaultBinding(Key.Z);
                moveBack.AddDefaultBinding(InputControlType.LeftStickUp);

                moveFront.AddDefaultBinding(Key.S);
                moveFront.AddDefaultBinding(InputControlType.LeftStickDown);

                moveLeft.AddDefaultBinding(Key.Q);
                moveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

                moveRight.AddDefaultBinding(Key.D);
                moveRight.AddDefaultBinding(InputControlType.LeftStickRight);

                Move = CreateTwoAxisPlayerAction(moveLeft, moveRight, moveFront, moveBack);
                Move.Sensitivity = 1f;
                
                aimBack.AddDefaultBinding(InputControlType.RightStickUp);

                aimFront.AddDefaultBinding(InputControlType.RightStickDown);

                aimLeft.AddDefaultBinding(InputControlType.RightStickLeft);

                aimRight.AddDefaultBinding(InputControlType.RightStickRight);

                Aim = CreateTwoAxisPlayerAction(aimLeft, aimRight, aimFront, aimBack);
                Aim.Sensitivity = 1f;
                break;
        }

        // A fresh dictionary holds the same key-to-action pairs as the constructor's.
        inputsDictionary = new Dictionary<ControlActions, PlayerAction>();
        inputsDictionary.Add(ControlActions.SpellOne, spellOne);
        inputsDictionary.Add(ControlActions.SpellTwo, spellTwo);
        inputsDictionary.Add(ControlActions.SpellThree, spellThree);
        inputsDictionary.Add(ControlActions.SpellFour, spellFour);
        inputsDictionary.Add(ControlActions.SpellChoiceLeft, spellChoiceRight);
        inputsDictionary.Add(ControlActions.SpellChoiceRight, spellChoiceLeft);
        inputsDictionary.Add(ControlActions.ToggleMenu, toggleMenu);
        inputsDictionary.Add(ControlActions.MenuReturn, menuReturn);
        inputsDictionary.Add(ControlActions.MenuMoveUp, menuMoveUp);
        inputsDictionary.Add(ControlActions.MenuMoveLeft, menuMoveLeft);
        inputsDictionary.Add(ControlActions.MenuMoveRight, menuMoveRight);
        inputsDictionary.Add(ControlActions.MenuMoveDown, menuMoveDown);
        inputsDictionary.Add(ControlActions.ConsumeManaPot, consumeManaPot);
        inputsDictionary.Add(ControlActions.ConsumeHealthPot, consumeHealthPot);
        inputsDictionary.Add(ControlActions.ArchSpell, archSpell);
        inputsDictionary.Add(ControlActions.Interact, interact);
        inputsDictionary.Add(ControlActions.Save, save);
        inputsDictionary.Add(ControlActions.AimMoveLeft, aimLeft);
        inputsDictionary.Add(ControlActions.AimMoveRight, aimRight);
        inputsDictionary.Add(ControlActions.DpadUp, menuDPadUp);
        inputsDictionary.Add(ControlActions.DpadDown, menuDPadDown);
        inputsDictionary.Add(ControlActions.DpadLeft, menuDPadLeft);
        inputsDictionary.Add(ControlActions.DpadRight, menuDPadRight);
        inputsDictionary.Add(ControlActions.RightStickButton, resetControllerIndicatorPos);

        OnLastInputTypeChanged += InputChanged;
    }

    /// <summary>
    /// InControl passes the binding source of the latest input: device bindings count as
    /// controller, anything else as keyboard or mouse. Example: with InputCameFromGamePad true, a
    /// mouse click sets it false and raises false; a second click raises nothing.
    /// </summary>
    private void InputChanged(BindingSourceType bindingType)
    {
        if(bindingType == BindingSourceType.DeviceBindingSource)
        {
            // With no subscriber the flag is left unchanged too, so it starts tracking from the
            // first event after someone subscribes.
            if(readingControllerInput != null)
            {
                if (!InputCameFromGamePad)
                {
                    InputCameFromGamePad = true;
                    readingControllerInput(true);
                }
            }
        }
        else
        {
            if(readingControllerInput != null)
            {
                if (InputCameFromGamePad)
                {
                    InputCameFromGamePad = false;
                    readingControllerInput(false);
                }
            }
        }
    }

    /// <summary>
    /// Only InputDown checks this list. Because it is a list, pausing an action twice needs two
    /// RemovePausedAction calls to resume it.
    /// </summary>
    List<ControlActions> pausedActions = new List<ControlActions>();

    /// <summary>
    /// The constructor is private, so in this code only Instance creates the object. It creates
    /// each named action with its default bindings, builds Move and Aim, fills inputsDictionary and
    /// subscribes InputChanged to input-type changes.
    /// </summary>
    private PlayerActions()
    {
        toggleMenu = CreatePlayerAction("ToggleMenu");
        toggleMenu.AddDefaultBinding(Key.Escape);
        toggleMenu.AddDefaultBinding(InputControlType.Command);

        menuReturn = CreatePlayerAction("MenuReturn");
        menuReturn.AddDefaultBinding(Key.Escape);
        menuReturn.AddDefaultBinding(InputControlType.Action2);

        menuMoveUp = CreatePlayerAction("MenuMoveUp");
        menuMoveUp.AddDefaultBinding(InputControlType.DPadUp);
        menuMoveUp.AddDefaultBinding(InputControlType.LeftStickUp);

        menuMoveLeft = CreatePlayerAction("MenuMoveLeft");
        menuMoveLeft.AddDefaultBinding(InputControlType.DPadLeft);
        menuMoveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

        menuMoveDown = CreatePlayerAction("MenuMoveDown");
        menuMoveDown.AddDefaultBinding(InputControlType.DPadDown);
        menuMoveDown.AddDefaultBinding(InputControlType.LeftStickDown);

        menuMoveRight = CreatePlayerAction("MenuMoveRight");
        menuMoveRight.AddDefaultBinding(InputControlType.DPadRight);
        menuMoveRight.AddDefaultBinding(InputControlType.LeftStickRight);

        menuDPadUp = CreatePlayerAction("MenuDPadUp");
        menuDPadUp.AddDefaultBinding(InputControlType.DPadUp);

        menuDPadDown = CreatePlayerAction("MenuDPadDown");
        menuDPadDown.AddDefaultBinding(InputControlType.DPadDown);

        menuDPadLeft = CreatePlayerAction("MenuDPadLeft");
        menuDPadLeft.AddDefaultBinding(InputControlType.DPadLeft);

        menuDPadRight = CreatePlayerAction("MenuDPadRight");
        menuDPadRight.AddDefaultBinding(InputControlType.DPadRight);

        interact = CreatePlayerAction("Interact");
        interact.AddDefaultBinding(InputControlType.Action1);
        interact.AddDefaultBinding(Mouse.LeftButton);
        interact.AddDefaultBinding(Key.F);

        consumeManaPot = CreatePlayerAction("ConsumeManaPot");
        consumeManaPot.AddDefaultBinding(Key.E);
        consumeManaPot.AddDefaultBinding(InputControlType.Action3);

        consumeHealthPot = CreatePlayerAction("ConsumeHealthPot");
        consumeHealthPot.AddDefaultBinding(Key.Q);
        consumeHealthPot.AddDefaultBinding(InputControlType.Action4);

        save = CreatePlayerAction("Save");
        save.AddDefaultBinding(Key.F5);
        save.AddDefaultBinding(InputControlType.Menu);

        // Created with no binding and no dictionary entry.
        centerToPlayer = CreatePlayerAction("Center to Player");

        // The field spellChoiceRight holds the action named "Choice Left", bound to scroll up and
        // the left bumper; spellChoiceLeft mirrors this.
        spellChoiceRight = CreatePlayerAction("Choice Left");
        spellChoiceRight.AddDefaultBinding(Mouse.PositiveScrollWheel);
        spellChoiceRight.AddDefaultBinding(InputControlType.LeftBumper);

        spellChoiceLeft = CreatePlayerAction("Choice Right");
        spellChoiceLeft.AddDefaultBinding(Mouse.NegativeScrollWheel);
        spellChoiceLeft.AddDefaultBinding(InputControlType.RightBumper);

        CastSpell = CreatePlayerAction("Cast");
        CastSpell.AddDefaultBinding(Mouse.LeftButton);
        CastSpell.AddDefaultBinding(InputControlType.RightTrigger);

        spellOne = CreatePlayerAction("SpellOne");
        spellOne.AddDefaultBinding(Key.Key1);

        spellTwo = CreatePlayerAction("SpellTwo");
        spellTwo.AddDefaultBinding(Key.Key2);

        spellThree = CreatePlayerAction("SpellThree");
        spellThree.AddDefaultBinding(Key.Key3);

        spellFour = CreatePlayerAction("SpellFour");
        spellFour.AddDefaultBinding(Key.Key4);

        archSpell = CreatePlayerAction("ArchSpell");
        archSpell.AddDefaultBinding(Mouse.RightButton);

        resetControllerIndicatorPos = CreatePlayerAction("Reset");
        resetControllerIndicatorPos.AddDefaultBinding(InputControlType.RightStickButton);

        Dash = CreatePlayerAction("Dash");
        Dash.AddDefaultBinding(Key.Shift);
        Dash.AddDefaultBinding(InputControlType.LeftTrigger);

        moveBack = CreatePlayerAction("MoveBack");
        moveBack.AddDefaultBinding(Key.W);
        moveBack.AddDefaultBinding(InputControlType.LeftStickUp);

        moveFront = CreatePlayerAction("MoveFont");
        moveFront.AddDefaultBinding(Key.S);
        moveFront.AddDefaultBinding(InputControlType.LeftStickDown);

        moveLeft = CreatePlayerAction("MoveLeft");
        moveLeft.AddDefaultBinding(Key.A);
        moveLeft.AddDefaultBinding(InputControlType.LeftStickLeft);

        moveRight = CreatePlayerAction("MoveRight");
        moveRight.AddDefaultBinding(Key.D);
        moveRight.AddDefaultBinding(InputControlType.LeftStickRight);

        // Arguments follow InControl's order of negative X, positive X, negative Y, positive Y.
        Move = CreateTwoAxisPlayerAction(moveLeft, moveRight, moveFront, moveBack);
        Move.Sensitivity = 1f;

        aimBack = CreatePlayerAction("AimBack");
        aimBack.AddDefaultBinding(InputControlType.RightStickUp);

        aimFront = CreatePlayerAction("AimFront");
        aimFront.AddDefaultBinding(InputControlType.RightStickDown);

        aimLeft = CreatePlayerAction("AimLeft");
        aimLeft.AddDefaultBinding(InputControlType.RightStickLeft);

        aimRight = CreatePlayerAction("AimRight");
        aimRight.AddDefaultBinding(InputControlType.RightStickRight);

        Aim = CreateTwoAxisPlayerAction(aimLeft, aimRight, aimFront, aimBack);
        Aim.Sensitivity = 1f;

        // Dictionary.Add throws on a repeated key, so each ControlActions key can appear only
        // once.
        inputsDictionary = new Dictionary<ControlActions, PlayerAction>();
        inputsDictionary.Add(ControlActions.SpellOne, spellOne);
        inputsDictionary.Add(ControlActions.SpellTwo, spellTwo);
        inputsDictionary.Add(ControlActions.SpellThree, spellThree);
        inputsDictionary.Add(ControlActions.SpellFour, spellFour);
        inputsDictionary.Add(ControlActions.SpellChoiceLeft, spellChoiceRight);
        inputsDictionary.Add(ControlActions.SpellChoiceRight, spellChoiceLeft);
        inputsDictionary.Add(ControlActions.ToggleMenu, toggleMenu);
        inputsDictionary.Add(ControlActions.MenuReturn, menuReturn);
        inputsDictionary.Add(ControlActions.MenuMoveUp, menuMoveUp);
        inputsDictionary.Add(ControlActions.MenuMoveLeft, menuMoveLeft);
        inputsDictionary.Add(ControlActions.MenuMoveRight, menuMoveRight);
        inputsDictionary.Add(ControlActions.MenuMoveDown, menuMoveDown);
        inputsDictionary.Add(ControlActions.ConsumeManaPot, consumeManaPot);
        inputsDictionary.Add(ControlActions.ConsumeHealthPot, consumeHealthPot);
        inputsDictionary.Add(ControlActions.ArchSpell, archSpell);
        inputsDictionary.Add(ControlActions.Interact, interact);
        inputsDictionary.Add(ControlActions.Save, save);
        inputsDictionary.Add(ControlActions.AimMoveLeft, aimLeft);
        inputsDictionary.Add(ControlActions.AimMoveRight, aimRight);
        inputsDictionary.Add(ControlActions.DpadUp, menuDPadUp);
        inputsDictionary.Add(ControlActions.DpadDown, menuDPadDown);
        inputsDictionary.Add(ControlActions.DpadLeft, menuDPadLeft);
        inputsDictionary.Add(ControlActions.DpadRight, menuDPadRight);
        inputsDictionary.Add(ControlActions.RightStickButton, resetControllerIndicatorPos);

        OnLastInputTypeChanged += InputChanged;
    }

    /// <summary>
    /// InputDownIgnorePause and InputHeld ignore this list.
    /// </summary>
    public bool ActionIsPaused(ControlActions action)
    {
        return pausedActions.Contains(action);
    }

    public void AddPausedAction(ControlActions actionToPause)
    {
        pausedActions.Add(actionToPause);
    }

    public void RemovePausedAction(ControlActions actionToPause)
    {
        // Removes one occurrence; removing an action that is not paused does nothing.
        pausedActions.Remove(actionToPause);
    }

    /// <summary>
    /// Skips the pause, cooldown and priority checks, but a press still starts a 0.1 second
    /// cooldown that blocks InputDown.
    /// </summary>
    internal bool InputDownIgnorePause(ControlActions action)
    {
        bool result = inputsDictionary[action].WasPressed;
        if (result)
        {
            WaitForSeceonds = .1f;
        }
        return result;
    }

    /// <summary>
    /// Returns true for a press this frame only when the action is not paused, the cooldown is zero
    /// or below, and priority equals CurrentPriority. A true result sets the cooldown to lift
    /// unless setWaitForseconds is false. Example: with CurrentPriority 2, a press makes
    /// InputDown(Interact, 2) return true and set WaitForSeceonds to 0.01, while
    /// InputDown(Interact, 1) returns false.
    /// </summary>
    internal bool InputDown(ControlActions action,int priority, bool setWaitForseconds = true, float lift = .01f)
    {
        if (pausedActions.Contains(action))
        {
            return false;
        }
        else
        {
            if(WaitForSeceonds > 0)
            {
                return false;
            }
            else
            {
                if(CurrentPriority == priority)
                {
                    // A single read of WasPressed decides both the returned value and whether the
                    // cooldown starts.
                    bool cache = inputsDictionary[action].WasPressed;
                    if (cache && setWaitForseconds)
                    {
                        WaitForSeceonds = lift;
                    }
                    return cache;
                }
                else
                {
                    return false;
                }
            }
        }
    }

    /// <summary>
    /// Reports whether the action is held right now; only priority gates it, so paused actions and
    /// the cooldown do not affect held input.
    /// </summary>
    internal bool InputHeld(ControlActions action, int priority)
    {
        if (CurrentPriority == priority)
        {
            return inputsDictionary[action].IsPressed;
        }
        else
        {
            return false;
        }
    }
}
