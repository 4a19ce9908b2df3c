/// <summary>
/// Game actions that PlayerActions maps to input bindings. Serialized (PauseAction), so the order
/// stays fixed.
/// </summary>
public enum ControlActions
{
    SpellOne,
    SpellTwo,
    SpellThree,
    SpellFour,
    SpellChoiceLeft,
    SpellChoiceRight,
    ToggleMenu,
    MenuReturn,
    MenuMoveUp,
    MenuMoveLeft,
    MenuMoveRight,
    MenuMoveDown,
    ConsumeManaPot,
    ConsumeHealthPot,
    ArchSpell,
    Interact,
    Save,
    AimMoveLeft,
    AimMoveRight,
    DpadUp,
    DpadDown,
    DpadLeft,
    DpadRight,
    RightStickButton
}
