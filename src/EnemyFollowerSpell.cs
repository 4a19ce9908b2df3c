/*
 * Runs a ring of follower children around the casting enemy. OnSpawned initializes and activates
 * every follower in followersHierarchy, and Update spaces the still-active ones around
 * rotationPoint each frame. Each follower reports back through Despawn, and once none remain the
 * spell returns itself to the pool. The whole object is destroyed if the player dies.
 */
using System.Collections.Generic;
using UnityEngine;

public class EnemyFollowerSpell : EnemySpell {
    public const float ALIVE_TIME = 8f;

    [SerializeField] private EnemyFollower[] followersHierarchy;

    [SerializeField] private GameObject breakEffect;

    private float aliveTimer;

    private Transform rotationPoint;

    private List<EnemyFollower> activeFollowers = new List<EnemyFollower>();

    private FollowerSpellObjectStats sInfo;

    internal Enemy Sender;

    public override void Init(Vector2 vec, Enemy sender) {
        rotationPoint = sender.transform;

        Sender = sender;
    }

    private void Awake() {
        if (stats == null) {
            // The explicit cast throws if stats holds some other stats type.
            stats = SpellInfoManager.Instance.FollowerStats.Find(s => s.Spell == spell);
        }

        sInfo = (FollowerSpellObjectStats) stats;
    }

    public override void OnDespawned() {
        GameManager.Player.OnDeath -= DestroyGameObject;
    }

    public override void OnSpawned() {
        GameManager.Player.OnDeath += DestroyGameObject;

        for(int i = 0; i < followersHierarchy.Length; i++) {
            followersHierarchy[i].FollowerInit(
                (int) sInfo.EnemyDamage, 
                sInfo.OrbitSpeed * 1.2f, sInfo.OrbitDistance * 1.5f, this);
            followersHierarchy[i].gameObject.SetActive(true);
            activeFollowers.Add(followersHierarchy[i]);
        }
    }

    private void DestroyGameObject() {
        Destroy(gameObject);
    }

    private void Update() {
        for(int i = 0; i < activeFollowers.Count; i++) {
            // Passing the current count re-spaces the ring after each removal: three followers sit
            // at thirds of a turn, two at halves.
            activeFollowers[i].Rotation(i, activeFollowers.Count, rotationPoint);
        }
    }

    internal void Despawn(EnemyFollower enemyFollower) {
        activeFollowers.Remove(enemyFollower);
        enemyFollower.gameObject.SetActive(false);

        // EyeForAnEye followers vanish without a break effect.
        if (this.spell != SpellEnum.EyeForAnEye) {
            GameObject effect = Instantiate(breakEffect);
            effect.transform.position = enemyFollower.transform.position;
            effect.transform.rotation = enemyFollower.transform.rotation;
        }

        if (activeFollowers.Count == 0) {
            UnityObjectPool.Despawn(this);
        }
    }
}
