/*
 * Marks a props root with the season and challenge id it serves.
 */
using UnityEngine;

public class ArenaSeasonPropsParent : MonoBehaviour
{
    public Season Season;
    public int ChallengeID;
}
