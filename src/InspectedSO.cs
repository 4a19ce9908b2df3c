/*
 * Empty abstract ScriptableObject base, extended by RSingletonSO; it adds no members.
 */
using UnityEngine;

#pragma warning disable 1591
public abstract class InspectedSO : ScriptableObject
{
}
