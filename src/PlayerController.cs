/*
 * Controller for Player operators; TargetStates reports PlayerStates as the state base type.
 */
using System;

public class PlayerController : StateControllerGeneric<Player>
{
    private System.Type targetStates = typeof(PlayerStates);

    public override Type TargetStates()
    {
        return targetStates;
    }
}
