/*
 * Abstract base that holds inspector-tuned timing, damage and heal values for arch spells, plus
 * the prefabs for their circle and cleanup effects, all exposed through read-only properties.
 */
using UnityEngine;

public abstract class ArchSpell : MonoBehaviour
{
    [SerializeField]
    private float channelingTime = 0;
    [SerializeField]
    protected float effectTime = 0;
    [SerializeField]
    protected float fullDamageOfSpell = 0;
    [SerializeField]
    protected float tickRate = 1;
    [SerializeField]
    protected int fullHealEffectOfSpell = 0;

    [SerializeField]
    internal FadeOut CircleEffectPrefab;
    [SerializeField]
    internal ArchSpellEffectDestructer DestructerPrefab;

    public float EffectTime { get { return effectTime; } }
    /// <summary>
    /// Damage grows with the player's level: a base of 20 at level 3 gives 23.
    /// </summary>
    public float Damage { get { return fullDamageOfSpell + PlayerInfo.Instance.CurrentLvl; } }
    public float Heal { get { return fullHealEffectOfSpell; } }
    public float ChannelingTime { get { return channelingTime; } }
}
