/*
 * When the follower spell reports its active followers, gives each one ExtraHits equal to its
 * MaxCount times combinationAmount plus one.
 */
using System.Collections.Generic;
/// <summary>
/// Script to double shields
/// </summary>
public class DoubleShield : SpellEffect
{
    void Start()
    {
        (spell as FollowerSpellObject).OnActiveFollowers += Effect;
    }

    void Effect(List<PlayerFollower> obj)
    {
        for (int i = 0; i < obj.Count; i++)
        {
            obj[i].ExtraHits = obj[i].MaxCount * (combinationAmount + 1);
        }
    }
}
