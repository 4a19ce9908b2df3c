/*
 * Neve's ice-fog cast. On Enter it plays the cast animation and casts the fog spell once toward
 * each configured spawn position, starting from the boss. Execute is not overridden here, and any
 * state change is accepted.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "CastIceFog", menuName = "States/CastIceFog", order = 1)]
public class CastIceFog : EnemyStates
{
    #region Variables
    public static CastIceFog Instance { get; private set; }
    [SerializeField] string stateName = "CastIceFog";
    [SerializeField] SpellCast iceFog;
    /// <summary>
    /// Four positions by default, so four fogs are cast per entry; the array can be edited on the
    /// asset.
    /// </summary>
    [SerializeField] Vector2[] spawnPositions = { new Vector2(16.9f, 0.2f),
                                                  new Vector2(10.1f, 5.7f),
                                                  new Vector2(-15.6f, 2f),
                                                  new Vector2(-6f, -6.1f)};
    #endregion

    #region State Methods
    public override void Enter(Enemy user)
    {
        user.Anim.Play("CastTrapStrike");
        for (int i = 0; i < spawnPositions.Length; i++)
        {
            iceFog.CastSpell((Vector2)user.transform.position, spawnPositions[i], user, user.transform, true);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }
    #endregion

    #region StateGeneric Methods
    public override void SetStateType()
    {
        StateType = typeof(CastIceFog);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
