/*
 * Sets up one strike. Init passes the timing and this object's local position to the child strike
 * behaviour and activates it. Disable hides the effect and returns the owner to the object pool.
 */
using UnityEngine;

public class StrikeEffect : MonoBehaviour, IDisable
{
    [SerializeField] private float distance;
    [SerializeField] private StrikeBehaviour strikeHierarchy;
    private float fireDelay;

    private StrikeSpellObject owner;

    public void Init(float fireDelay, StrikeSpellObject owner)
    {
        this.fireDelay = fireDelay;
        this.owner = owner;

        if (strikeHierarchy)
        {
            strikeHierarchy.Init(fireDelay, distance, gameObject.transform.localPosition, owner, this);
            strikeHierarchy.gameObject.SetActive(true);
        }
    }

    private void Start()
    {
        if (GetComponent<Animator>())
        {
            // Relies on Init having set fireDelay first. A fireDelay of 0.55 divides by 0.5, which
            // doubles the animation speed.
            GetComponent<Animator>().speed /= (fireDelay - 0.05f);
        }
    }

    public void Disable()
    {
        gameObject.SetActive(false);
        UnityObjectPool.Despawn(owner, false);
    }
}
