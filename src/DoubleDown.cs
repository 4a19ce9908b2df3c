/*
 * Adds extra damage to FlameDash or trap spells. With probability chance, it subscribes Double to
 * the spell's OnTicks, and Double returns the spell's Damage for ticks that combinationAmount
 * allows and 0 for the rest. Start casts spell to the right type, and OnEnable and OnDisable redo
 * the roll and the subscription when the object is enabled again.
 */
using UnityEngine;

public class DoubleDown : SpellEffect
{
	#region Fields

	/// <summary>
	/// Records whether Double is subscribed, so OnDisable only removes a handler that was added.
	/// </summary>
	private bool doDouble;
	private TrapSpellObject trapSpell;
	private DashWithTail flameDashSpell;
	#endregion

	#region Methods

	#region MonoBehaviour Callbacks
	private void OnEnable()
	{
		// On the first enable Start has not yet run and both references are null, so that roll
		// happens in Start.
		if ((trapSpell || flameDashSpell) && Random.value <= chance)
		{
			doDouble = true;
			if (spell.Spell == SpellEnum.FlameDash)
				flameDashSpell.OnTicks += Double;
			else
				trapSpell.OnTicks += Double;
		}
	}

	private void OnDisable()
	{
		if (doDouble)
		{
			doDouble = false;
			if (spell.Spell == SpellEnum.FlameDash)
				flameDashSpell.OnTicks -= Double;
			else
				trapSpell.OnTicks -= Double;
		}
	}
	private void Start()
	{
		if (spell.Spell == SpellEnum.FlameDash)
			flameDashSpell = (DashWithTail)spell;
		else
			trapSpell = (TrapSpellObject)spell;
		if (Random.value <= chance)
		{
			doDouble = true;
			if (spell.Spell == SpellEnum.FlameDash)
				flameDashSpell.OnTicks += Double;
			else 
			trapSpell.OnTicks += Double;
		}
	}

	private int Double(int tickNumber)
	{
		// Tick 1 needs combinationAmount ≥ 0, tick 2 needs ≥ 1, tick 3 needs ≥ 2 and ticks 4 and
		// up need ≥ 3. With combinationAmount 1, ticks 1 and 2 return Damage and tick 3 returns 0.
		// Damage is truncated, so 7.9 gives 7.
		if (tickNumber == 1 && combinationAmount >= 0)
			return (int)spell.Damage;
		else if (tickNumber == 2 && combinationAmount >= 1)
			return (int)spell.Damage;
		else if (tickNumber == 3  && combinationAmount >= 2)
			return (int)spell.Damage;
		else if (tickNumber >= 4 && combinationAmount >= 3)
			return (int)spell.Damage;
		return 0;
	}

	#endregion

	#endregion
}
