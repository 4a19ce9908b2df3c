/*
 * Base for spell slots, holding the spellbook controller they use.
 */
using UnityEngine;

public abstract class SlotForSpell : MonoBehaviour
{
    [SerializeField] internal SpellbookController controller;
}
