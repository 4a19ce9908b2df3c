/*
 * Controller for Ally operators; TargetStates reports AllyStates as the state base type.
 */
using System;

public class RockGolemController : StateControllerGeneric<Ally>
{
    private System.Type targetStates = typeof(AllyStates);

    public override Type TargetStates()
    {
        return targetStates;
    }
}
