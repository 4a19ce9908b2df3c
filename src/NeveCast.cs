/*
 * Boss cast state that adds nothing to BossCast except storing this asset as the static Instance.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "NeveCast", menuName = "States/NeveCast", order = 1)]
public class NeveCast : BossCast
{
    public static NeveCast Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
