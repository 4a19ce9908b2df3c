/*
 * Spawns a set of follower objects around the player and returns itself to the pool once all of
 * them are removed. OnSpawned places and initialises the first FollowersToSpawn entries of the
 * hierarchy at the creation position, then reports them through OnActiveFollowers. Each follower
 * is handed this object and is taken out again through RemoveFollower.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class FollowerSpellObject : SpellObject
{
    [SerializeField] private PlayerFollower[] followersHierarchy;
    [SerializeField] private GameObject breakEffect;

    private FollowerSpellObjectStats sInfo;
    private List<PlayerFollower> activeFollowers = new List<PlayerFollower>();

    internal Action<List<PlayerFollower>> OnActiveFollowers;

    public override void OnSpawned()
    {
        base.OnSpawned();

        // A mismatch is only logged; the loop still indexes the hierarchy up to FollowersToSpawn.
        if(followersHierarchy.Length != sInfo.FollowersToSpawn)
        {
            Debug.LogError("The amounts of follower spells doesnt match");
        }

        for (int i = 0; i < sInfo.FollowersToSpawn; i++)
        {
            followersHierarchy[i].transform.position = CreationParams.Position;
            followersHierarchy[i].Init(this, CreationParams.Player, sInfo);
            followersHierarchy[i].gameObject.SetActive(true);
            activeFollowers.Add(followersHierarchy[i]);
        }
        if(OnActiveFollowers != null)
        {
            OnActiveFollowers(activeFollowers);
        }
    }

    private void Awake()
    {
        // Stats set before Awake are kept; otherwise they are looked up by spell.
        if (stats == null)
        {
            stats = SpellInfoManager.Instance.FollowerStats.Find(s => s.Spell == spell);
        }
        sInfo = (FollowerSpellObjectStats)stats;
    }

    public void RemoveFollower(PlayerFollower follower)
    {
        if(spell == SpellEnum.FrostShield)
        {
            var effect = Instantiate(breakEffect);
            effect.transform.position = follower.transform.position;
            effect.transform.rotation = follower.transform.rotation;
        }
        activeFollowers.Remove(follower);
        follower.gameObject.SetActive(false);
        if (activeFollowers.Count == 0) 
        {
            UnityObjectPool.Despawn(this);
        }
    }
}
