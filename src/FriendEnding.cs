/*
 * Picks the animator trigger from the player's stored ending: GoodBad plays Dead, GoodGood and
 * BadGood play Healthy, and any other ending leaves the animator as it is.
 */
using UnityEngine;

public class FriendEnding : MonoBehaviour
{
    private void Awake()
    {
        Animator anim = GetComponent<Animator>();
        switch (PlayerInfo.Instance.Ending)
        {
            case PlayerInfo.GoodBad:
                anim.SetTrigger("Dead");
                break;

            // Case where you get friend ending
            case PlayerInfo.GoodGood:
                anim.SetTrigger("Healthy");
                break;
            case PlayerInfo.BadGood:
                anim.SetTrigger("Healthy");
                break;
        }
    }
}
