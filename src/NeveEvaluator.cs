/*
 * Subclass of BossCastingEvaluator whose only addition is storing this asset as the static
 * Instance when SetStateInstance runs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NeveCastingEvaluator", menuName = "States/NeveCastingEvaluator", order = 1)]
public class NeveEvaluator : BossCastingEvaluator
{
    public static NeveEvaluator Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
