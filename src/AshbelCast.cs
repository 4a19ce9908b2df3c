/*
 * Ashbel's boss cast state adds a scripted override to BossCast. When ScriptedCastCount is
 * positive, Enter replaces the selected cast with the magma shot at index ScriptedCastCount - 1,
 * e.g. a count of 2 picks magmaShots[1]. AshbelScriptedCast raises the count, and ResetValues
 * clears it.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

[CreateAssetMenu(fileName = "AshbelCast", menuName = "States/AshbelCast", order = 1)]
public class AshbelCast : BossCast
{
    public static AshbelCast Instance { get; private set; }

    [SerializeField]
    List<SpellCast> magmaShots = default;

    [NonSerialized]
    internal int ScriptedCastCount;

    public override void ResetValues()
    {
        ScriptedCastCount = 0;
    }

    public override void Enter(Enemy user)
    {
        if (ScriptedCastCount > 0)
        {
            // The count must not exceed magmaShots.Count, because it is used as an index with no
            // bounds check.
            selectedCast = magmaShots[ScriptedCastCount - 1];
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
