/*
 * Extends a summoned ally's lifetime by a base amount plus a per-stack amount. At
 * combinationAmount 3 it may also raise the ally's max health on a chance roll, and then heals the
 * ally to full. OnEnable reapplies all this when a pooled ally is reused, first restoring the
 * cached starting max health so that bonuses do not pile up across reuses.
 */
using UnityEngine;


public class Longlivity : SpellEffect
{
    #region Variables
    [SerializeField, Range(1, 6)] private float stackTime;
    [SerializeField, Range(2, 15)] private float extraAliveTime;
    [SerializeField] private int extraHealthAtFourStack;
    private Ally ally;
    private float moreTime;
    private int startingMaxHealth;
    #endregion

    #region KeyFunctions


    private void OnEnable()
    {
        if (spell != null)
        {
            // The ally and its max health before any bonus are cached once, on the first enable
            // that has a spell set.
            if (ally == null)
            {
                ally = spell.GetComponent<Ally>();
                startingMaxHealth = ally.MaxHealth;
            }
            // extraAliveTime 5, stackTime 2 and combinationAmount 3 give 5 + 6 = 11 seconds on top
            // of MyInfo.AliveTime.
            moreTime = (extraAliveTime + (stackTime * combinationAmount));
            ally.AliveTimer = ally.MyInfo.AliveTime + moreTime;
            if (combinationAmount == 3 && UnityEngine.Random.value <= chance)
            {
                ally.MaxHealth = startingMaxHealth;
                ally.MaxHealth += extraHealthAtFourStack;          
                ally.Heal(ally.MaxHealth);
            }
            else
            {
                ally.MaxHealth = startingMaxHealth;
                ally.Heal(ally.MaxHealth);
            }
        }
    }

    private void Start()
    {
        // A spell prewarmed into the pool is first enabled with its spell set, so OnEnable has
        // already applied the effect.
        if (ally != null)
        {
            return;
        }
        ally = spell.GetComponent<Ally>();
        moreTime = (extraAliveTime + (stackTime * combinationAmount));
        ally.AliveTimer = ally.MyInfo.AliveTime + moreTime;
        startingMaxHealth = ally.MaxHealth;
        if (combinationAmount == 3 && UnityEngine.Random.value <= chance)
        {
            ally.MaxHealth += extraHealthAtFourStack;
            ally.Heal(ally.MaxHealth);
        }
    }
    #endregion
}
