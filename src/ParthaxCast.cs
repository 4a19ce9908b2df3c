/*
 * Parthax boss cast state that keeps all BossCast behaviour and only registers itself as the
 * static Instance.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxCast", menuName = "States/ParthaxCast", order = 1)]
public class ParthaxCast : BossCast
{
    public static ParthaxCast Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
