/*
 * Base for effects that act on an enemy over a number of timed ticks. Init either attaches the
 * effect to its target or, for random effects, rolls against chance and destroys the object on a
 * miss. After that, Update counts down each frame and calls the subclass's Tick once per elapsed
 * tickRate. It destroys the object when the ticks run out or the target is deactivated.
 */
using System;
using UnityEngine;

public abstract class StatusEffect : MonoBehaviour
{
    /// <summary>
    /// Seconds between ticks; Update adds this back to the timer after each tick.
    /// </summary>
    [SerializeField]
    protected float tickRate;
    [SerializeField]
    protected int totalTicks;
    [SerializeField]
    [Tooltip("Value between 0 and 1. so 0.5 will be 50% chance to come on")]
    protected float chance;

    private int ticksLeft;

    protected bool bloodRoot = false;

    protected bool isDestroyed = false;

    protected float tickTimeLeft;

    protected RuneFourPackage package;

    protected SpellObject spellObject;

    protected int extraDamageForEachTick;

    protected Action<Enemy, RuneFourPackage> delegateToInvokeIf4;

    protected Enemy Target { get; private set; }

    public virtual void Init(SpellObject spellObject, Enemy target, int extraTicks, float extraChance, int extraDamageForEachTick, Action<Enemy, RuneFourPackage> delegateToInvokeIf4, bool isRandom = true, bool bloodRoot = false)
    {
        this.isDestroyed = false;
        this.spellObject = spellObject;
        this.bloodRoot = bloodRoot;

        // These add to the Inspector values, so extra chance and extra ticks stack on the base.
        // Example: a base chance of 0.3 with extraChance 0.2 gives 0.5.
        this.chance += extraChance;
        this.totalTicks += extraTicks;
        this.extraDamageForEachTick = extraDamageForEachTick;

        if (!isRandom)
        {
            this.Target = target;
            this.ticksLeft = this.totalTicks;
            this.tickTimeLeft = this.tickRate;            
        }
        else
        {
            // Random.value lies in 0..1, so a chance of 1 or more always applies and 0.5 applies
            // about half the time. On a miss the object is destroyed and Target stays unset.
            if (UnityEngine.Random.value <= this.chance)
            {
                this.Target = target;
                this.ticksLeft = this.totalTicks;
                this.tickTimeLeft = this.tickRate;
                if (delegateToInvokeIf4 != null)
                {
                    this.delegateToInvokeIf4 = delegateToInvokeIf4;
                    delegateToInvokeIf4(target, package);
                }
            }
            else
            {
                Destroy(this.gameObject);
            }
        }
    }

    protected abstract void Tick();

    protected virtual void Update()
    {
        if (!this.Target.gameObject.activeSelf)
        {
            Destroy(this.gameObject);
            return;
        }

        this.tickTimeLeft -= Time.deltaTime;
        
        // This is a loop rather than a single check, so a long frame can fire several ticks.
        // Example: tickRate 0.5, timer 0.5 and deltaTime 1.2 give a timer of -0.7. It ticks to
        // -0.2, ticks again to 0.3, and stops, so two ticks happen in one frame.
        while (this.tickTimeLeft <= 0)
        {
            this.Tick();
            this.tickTimeLeft += this.tickRate;
            this.ticksLeft -= 1;
            if (this.ticksLeft <= 0)
            {
                Destroy(this.gameObject);
                break;
            }
        }
    }

    protected virtual void OnDestroy()
    {
        this.isDestroyed = true;
    }
}
