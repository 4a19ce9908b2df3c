/*
 * Applies a delayed effect to one Enemy. Init stores the spell values and deals an immediate hit
 * of 1 through the supplied callback, and Update counts tickRate down each frame. With a
 * BleedingHeart prefab assigned, a heart is spawned above the target once the countdown reaches
 * zero, unless one is already a child. Without the prefab, the object deactivates once the
 * countdown passes zero.
 */
using UnityEngine;

public class OnClickEffect : MonoBehaviour
{

    [SerializeField]
    private BleedingHeart bleedingHeart;
    private bool crit;
    private float fireDelay;
    private float tickRate;
    private float curseTime;
    private float damage;
    private Enemy target;
    private SpellObjectStats stats;

    System.Action<Enemy, float, bool, int> damageEnemy;

    public void Init(float fireDelay,float tickRate, float damage, float cursetime, SpellObjectStats stats, System.Action<Enemy, float,bool,int> damageEnemy, Enemy target, bool crit)
    {
        this.target = target;
        this.tickRate = tickRate;
        this.fireDelay = fireDelay;
        this.crit = crit;
        this.curseTime = cursetime;
        this.damage = damage;
        this.stats = stats;
       
        this.damageEnemy = damageEnemy;
        this.damageEnemy(this.target,1, false, 0);
    }

    private void Update()
    {
        if (bleedingHeart!=null)
        {
            // After the countdown ends, a spawn is attempted every frame, and the child check
            // below limits the target to one heart. A dead target deactivates this object instead.
            if (tickRate <= 0 && target.CurrentHealth > 0)
            {
               
                if (target.GetComponentInChildren<BleedingHeart>())
                {
                    // Returning here skips the decrement, so tickRate stays at or below zero and
                    // the check repeats next frame.
                    return;
                }
                
                    BleedingHeart temp = Instantiate(bleedingHeart, target.transform);
                // The heart is parented to the target, so it stays 1.2 units above the target's
                // origin.
                temp.transform.localPosition = new Vector3(0f, 1.2f, 0f);
                // Damage is truncated to an int, so 7.9 becomes 7.
                temp.Init(fireDelay, target, (int)damage, curseTime, stats.Elements, crit);
            }
            else if ((target.CurrentHealth <= 0))
            {

                this.gameObject.SetActive(false);
            }
            
            tickRate -= Time.deltaTime;
            }
            else
            {
                if (tickRate < 0)
                {
                    this.gameObject.SetActive(false);
                }
                tickRate -= Time.deltaTime;
            }

        }

}
