/*
 * Button handler that opens challenge selection for the current season by calling the matching
 * season method on the linked ChallengeSelect. It does nothing for any value other than the five
 * listed seasons.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewChallenge : MonoBehaviour
{
    [SerializeField]
    private ChallengeSelect challengeSelectHierarchy;

    public void OnClick()
    {
        switch (SeasonManager.Instance.CurrentSeason)
        {
            case Season.Spring:
            {
                challengeSelectHierarchy.SeasonSpring();
                break;
            }
            case Season.Summer:
            {
                challengeSelectHierarchy.SeasonSummer();
                break;
            }
            case Season.Fall:
            {
                challengeSelectHierarchy.SeasonFall();
                break;
            }
            case Season.Winter:
            {
                challengeSelectHierarchy.SeasonWinter();
                break;
            }
            case Season.Blood:
            {
                challengeSelectHierarchy.SeasonBlood();
                break;
            }
            // Season values without a case end here silently, so another season needs its own case
            // above.
            default:
            {
                break;
            }
        }
    }
}
