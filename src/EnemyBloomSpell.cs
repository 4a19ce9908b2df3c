/*
 * Enemy spell whose Init, OnSpawned and OnDespawned all do nothing.
 */
using UnityEngine;

public class EnemyBloomSpell : EnemySpell {
    public override void Init(Vector2 vec, Enemy sender) {
    }

    public override void OnDespawned() {
    }

    public override void OnSpawned() {
    }
}
