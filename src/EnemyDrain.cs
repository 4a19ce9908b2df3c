/*
 * Drain aura attached to the casting enemy. It runs two independent timers set in Start, damaging
 * the player every drainTime seconds and healing the sender every healTime seconds. Both timers
 * pause while the boss is talking.
 */
using UnityEngine;

public class EnemyDrain : EnemySpell {

    [SerializeField] internal int drainHeal = 1;

    [SerializeField] private int drainDamage = 1;

    [SerializeField] private float drainTime = 1.25f;

    [SerializeField] private float healTime = 2.5f;

    private Enemy sender;

    private float healTimer = 0f;
    private float drainTimer = 0f;

    public override void Init(Vector2 vec, Enemy sender) {
        this.sender = sender;
        transform.SetParent(sender.transform);
        transform.localPosition = Vector2.zero;
    }

    private void Start() {
        drainTimer = drainTime;
        healTimer = healTime;
    }

    private void Update() {
        // Returning early freezes both timers, which resume from where they stopped.
        if(UnitySingleton<GameManager>.Instance.BossIsTalking) {
            return;
        }

        drainTimer -= Time.deltaTime;
        healTimer -= Time.deltaTime;

        if (drainTimer <= 0)
        {
            // Reloading the full period means a long frame fires at most one tick per timer.
            drainTimer = drainTime;
            GameManager.Player.TakeDamage(drainDamage, sender, true);
        }

        if(healTimer <= 0) {
            healTimer = healTime;
            sender.Heal(drainHeal);
        }
    }

    public override void OnDespawned() {
    }

    public override void OnSpawned() {
        
    }
}
