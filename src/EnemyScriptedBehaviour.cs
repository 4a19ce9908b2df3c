/*
 * Pairs a health threshold, set in the inspector, with an action on the enemy that is assigned in
 * code.
 */
using System;
using UnityEngine;

[Serializable]
public class EnemyScriptedBehaviour
{
    /// <summary>
    /// Range only limits the inspector slider to 5–95. Code that writes the field can still store
    /// any int.
    /// </summary>
    [SerializeField]
    [Range(5, 95)]
    private int percentageOfHealthToInvoke;

    /// <summary>
    /// Only the percentage is serialized. The Action is not saved with the asset and must be set
    /// again at runtime.
    /// </summary>
    public Action<Enemy> Action { get; set; }
    public int PercentageOfHealthToInvoke { get { return percentageOfHealthToInvoke; } }
}
