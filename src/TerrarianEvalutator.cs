/*
 * Registers the Terrarian casting evaluator as the static instance, so TerrarianJump can set its
 * WaitingTime.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianCastingEvaluator", menuName = "States/TerrarianCastingEvaluator", order = 1)]
public class TerrarianEvalutator : BossCastingEvaluator
{
    public static TerrarianEvalutator Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
