/*
 * BossCast subclass that only publishes itself as ElymasCast.Instance; all cast behaviour is
 * inherited from BossCast.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "ElymasCast", menuName = "States/ElymasCast", order = 1)]
public class ElymasCast : BossCast {

    #region Variables
    public static ElymasCast Instance { get; private set; }
    #endregion

    #region StateGeneric Methods
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
