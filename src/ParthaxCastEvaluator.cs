/*
 * Parthax casting evaluator that reuses BossCastingEvaluator unchanged. It registers itself as
 * Instance so ParthaxOrbSpawn can add to its WaitingTime.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxCastEvaluator", menuName = "States/ParthaxCastEvaluator", order = 1)]
public class ParthaxCastEvaluator : BossCastingEvaluator
{
    public static ParthaxCastEvaluator Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
