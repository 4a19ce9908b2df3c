/*
 * Gives the player mana each time the owning continuation spell hits an enemy. Start subscribes to
 * that event and requires spell to be a ContinuationSpellObject.
 */
using UnityEngine;


public class MindCapacityEffect : SpellEffect
{
    #region Variables
    [SerializeField] private int manaRegainedForEachCollision = 2;
    #endregion

    #region KeyFunctions


    private void Start()
    {
        ((ContinuationSpellObject)spell).OnCollisionWithEnemy += RegainResource;
    }

    private void RegainResource(Enemy obj)
    {
        GameManager.Player.GainMana(manaRegainedForEachCollision);
    }
    #endregion
}
