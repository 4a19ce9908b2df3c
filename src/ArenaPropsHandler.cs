/*
 * Finds the props parent for a season and the active challenge id; the first match wins, and a
 * match must exist.
 */
using System.Collections.Generic;
using UnityEngine;

public class ArenaPropsHandler : MonoBehaviour
{
    [SerializeField] private List<ArenaSeasonPropsParent> props;

    internal GameObject this[Season season]
        => props.Find(p => p.Season == season && p.ChallengeID == UnitySingleton<GameManager>.Instance.ActiveChallenge.ChallengeId).gameObject;
}
