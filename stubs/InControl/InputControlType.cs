// Stand-in for the InControl input library: the names of a device's controls, of keyboard keys and of mouse
// controls that a binding can name (those the game binds).
namespace InControl
{
    public enum InputControlType
    {
        None,
        LeftStickUp, LeftStickDown, LeftStickLeft, LeftStickRight,
        RightStickUp, RightStickDown, RightStickLeft, RightStickRight, RightStickButton,
        DPadUp, DPadDown, DPadLeft, DPadRight,
        LeftTrigger, RightTrigger, LeftBumper, RightBumper,
        Action1, Action2, Action3, Action4,
        Menu, Command
    }

    public enum Key { None, A, D, E, F, Q, S, W, Z, Key1, Key2, Key3, Key4, F5, Escape, Shift }

    public enum Mouse { None, LeftButton, RightButton, NegativeScrollWheel, PositiveScrollWheel }
}
