/*
 * With probability chance, makes the owning continuation spell destroy any shot it collides with.
 * Start caches the owner and makes the first roll. OnEnable rolls again on each later enable, once
 * the owner is cached.
 */
using UnityEngine;

public class ProtectorEffect : SpellEffect
{
    ContinuationSpellObject owner;



    private void OnEnable()
    {
        if (owner != null)
        {
            if (UnityEngine.Random.value <= chance)
            {
                owner.OnCollisionWithShot += Protect;
            }
        }
    }
    private void Start()
    {
        owner = (ContinuationSpellObject)spell;
        if (UnityEngine.Random.value <= chance)
        {
            owner.OnCollisionWithShot += Protect;
        }
    }

    private void Protect(GameObject obj)
    {
        Destroy(obj);
    }
}
