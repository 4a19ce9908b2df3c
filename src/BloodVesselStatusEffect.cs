/*
 * Forwards damage events on the player to this effect's target, by subscribing the target's
 * TakeDamage in Start and unsubscribing it in OnDestroy.
 */
using UnityEngine;

public class BloodVesselStatusEffect : StatusEffect
{

    void Start()
    {
        if (Target != null)
        {
            transform.position = new Vector3(Target.transform.position.x, Target.transform.position.y, Target.transform.position.z);
            GameManager.Player.OnDamageTaken += Target.TakeDamage;
        }
    }

    protected override void Tick()
    {
    }

    protected override void OnDestroy()
    {      
        // While the application is closing, both the base cleanup and the unsubscription are
        // skipped.
        if (!Singleton.IsApplicationClosing)
        {
            base.OnDestroy();
            if (Target != null)
            {
                GameManager.Player.OnDamageTaken -= Target.TakeDamage;
            }
        }
    }

}
