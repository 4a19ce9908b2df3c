/*
 * Gives an ally a chance to rage, raising its acceleration, damage and speed and changing its
 * AliveTimer. Start rolls when it runs, and OnEnable repeats the roll whenever spell is already
 * set. When the roll in OnEnable fails, it sets the three bonuses to zero.
 */
using UnityEngine;

public class Rage : SpellEffect
{
    Ally ally;

    void OnEnable()
    {
        if (spell != null && Random.value <= chance)
        {
            if (ally == null)
                ally = spell.GetComponent<Ally>();
            if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Rage_Rune_1"))
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Rage_Rune_1");
            // Below three stacks the bonuses grow with the stack count; 2 stacks gives ExtraAccel
            // 5, ExtraDamage 9, ExtraSpeed 0.9 and AliveTimer equal to AliveTime − 2.
            if (combinationAmount < 3)
            {
                ally.ExtraAccel = 3 + combinationAmount;
                ally.ExtraDamage = 5 + 2 * combinationAmount;
                ally.ExtraSpeed = 0.5f + 0.2f * combinationAmount;
                ally.AliveTimer = ally.MyInfo.AliveTime - (6 - 2 * combinationAmount);

            }
            else
            {
                // At three or more stacks the extras equal the base MoveAccel and MoveSpeed,
                // damage gets 10 more (21 at 3 stacks), and AliveTimer is 80% of AliveTime.
                ally.ExtraAccel = ally.MyInfo.MoveAccel;
                ally.ExtraDamage = 5 + 2 * combinationAmount + 10;
                ally.ExtraSpeed = ally.MyInfo.MoveSpeed;
                ally.AliveTimer = ally.MyInfo.AliveTime * 0.8f;
            }
        }
        else if (spell != null)
        {
            if (ally == null)
                ally = spell.GetComponent<Ally>();
            ally.ExtraSpeed = 0;
            ally.ExtraAccel = 0;
            ally.ExtraDamage = 0;
        }
    }

    void Start()
    {
        ally = spell.GetComponent<Ally>();

        if (Random.value <= chance)
        {
            if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Rage_Rune_1"))
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Rage_Rune_1");

            if (combinationAmount < 3)
            {
                ally.ExtraAccel = 3 + combinationAmount;
                ally.ExtraDamage = 5 + 2 * combinationAmount;
                ally.ExtraSpeed = 0.5f + 0.2f * combinationAmount;
                ally.AliveTimer = ally.MyInfo.AliveTime - (6 - 2 * combinationAmount);

            }
            else
            {
                ally.ExtraAccel = ally.MyInfo.MoveAccel;
                ally.ExtraDamage = 5 + 2 * combinationAmount + 10;
                ally.ExtraSpeed = ally.MyInfo.MoveSpeed;
                ally.AliveTimer = ally.MyInfo.AliveTime * 0.8f;
            }
        }
    }
}
