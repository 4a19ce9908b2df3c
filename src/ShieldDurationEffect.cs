/*
 * On a chance roll, lengthens the lifetime of every active follower when the follower spell
 * reports them.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Script to increase shield duration
/// </summary>
public class ShieldDurationEffect : SpellEffect
{
    [SerializeField]
    float extraTime = 2.5f;

    [SerializeField]
    float extraTimeForeachRune = 0.8f;

    FollowerSpellObject followerSpell;

    void Start()
    {
        followerSpell = (FollowerSpellObject)spell;

        followerSpell.OnActiveFollowers += ActiveFollowersFull;
    }

    void ActiveFollowersFull(List<PlayerFollower> obj)
    {
        if (Random.value <= chance)
        {
            for (int i = 0; i < obj.Count; i++)
            {
                // With the default values, two stacks add 2.5 + 0.8 × 2 = 4.1 to each lifetime.
                obj[i].lifetime += extraTime + extraTimeForeachRune * combinationAmount;
            }
        }
    }
}
