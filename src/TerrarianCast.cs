/*
 * Terrarian's casting state. It registers itself as the static instance and allows leaving at any
 * time, so any transition can interrupt the cast.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianCast", menuName = "States/TerrarianCast", order = 1)]
public class TerrarianCast : BossCast
{
    public static TerrarianCast Instance { get; private set; }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
