/*
 * Data asset for a shop potion, exposing read-only its type, effect percentage, consume time
 * (default 7) and tick rate (default 0.7).
 */
using UnityEngine;

[CreateAssetMenu(menuName = "Game data/Potion")]
public class Potion : ShopItem
{
    public PotType Type => type;
    [SerializeField]
    private float consumeTime = 7f;
    public float TickRate => tickRate;
    public float ConsumeTime => consumeTime;
    [SerializeField]
    private float tickRate = 0.7f;
    [SerializeField]
    private int consumeEffectPercentage;
    [SerializeField]
    private PotType type;

    public int ConsumeEffectPercentage => consumeEffectPercentage;
}
