/*
 * Registers this casting-evaluator asset as the shared static Instance when asked for its state
 * instance, and returns itself.
 */
using UnityEngine;
using Object = UnityEngine.Object;

[CreateAssetMenu(fileName = "ElymasCastingEvaluator", menuName = "States/ElymasCastingEvaluator", order = 1)]
public class ElymasCastEvaluator : BossCastingEvaluator
{
    public static ElymasCastEvaluator Instance { get; private set; }
    
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
