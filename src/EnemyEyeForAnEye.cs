/*
 * Sits on the casting enemy, sets its EyeForAnEyeCount to 3 and returns itself to the pool once
 * that count reaches zero or below.
 */
using UnityEngine;

public class EnemyEyeForAnEye : EnemySpell {

    private Enemy owner;

    public override void Init(Vector2 vec, Enemy sender) {
        transform.SetParent(sender.transform);
        transform.localPosition = Vector2.zero;
        sender.EyeForAnEyeCount = 3;
        owner = sender;
    }
    
    private void Update() {
        if(owner.EyeForAnEyeCount <= 0) {
            UnityObjectPool.Despawn(this);
        }
    }

    public override void OnDespawned() {

    }

    public override void OnSpawned() {
        
    }
}
