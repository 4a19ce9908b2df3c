/*
 * Contract for a strike's moving part: StrikeEffect calls Init with the timing, travel distance,
 * start position, owner and itself.
 */
using UnityEngine;

public abstract class StrikeBehaviour : MonoBehaviour
{
    public abstract void Init(float fireDelay, float distance, Vector2 otherPos, StrikeSpellObject owner, StrikeEffect effect);

    protected abstract void Execute();
}
