/*
 * Drains blood from every other enemy inside a trigger area around the target and heals the target
 * by part of what is drained. Start parents this object to the target, mirrors the overhead rune
 * to the target's facing and sets its height by enemy type. The two trigger callbacks keep a list
 * of enemies inside the area. Each Tick damages every distinct listed enemy with Blood, spawns a
 * transfusion visual on the target the first time, and heals the target once per enemy hit. Update
 * flips the rune when the target turns.
 */
using System.Collections.Generic;
using UnityEngine;

public class BloodTranfusionStatusEffect : StatusEffect
{
    /// <summary>
    /// Base Blood damage dealt to each enemy per Tick; extraDamageForEachTick is added on top.
    /// </summary>
    [SerializeField]
    private int damageToEachEnemy = 2;
    /// <summary>
    /// Fraction of each enemy's tick damage that is returned to the target as health; 0.5 means
    /// half.
    /// </summary>
    [SerializeField]
    private float healthRegainedPercentage = .5f;

    [SerializeField]
    private GameObject transfusionEffect;
    [SerializeField]
    private Transform runeOverHeadTransform;


    /// <summary>
    /// Enemies currently inside this object's trigger. The same enemy can appear more than once,
    /// which Tick allows for.
    /// </summary>
    private List<Enemy> enemiesInRange = new List<Enemy>();
    /// <summary>
    /// Created once and passed to every TakeDamage call in Tick.
    /// </summary>
    private SpellElement[] elements = new SpellElement[] { SpellElement.Blood };

    /// <summary>
    /// Holds the spawned transfusion visual, not a prefab. It is reused once set, and is created
    /// again only if that instance has been destroyed.
    /// </summary>
    GameObject _transfusionEffectPrefab;

    int startFlip = 0;

    /// <summary>
    /// Methods used in status effects should find the target and sets the position of the casted effect gameovject
    /// </summary>
    void Start()
    {
        if (Target)
        {
            if (Target.transform.localScale.x > 0)
            {
                startFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                startFlip = -1;
            }

            // Set transform
            transform.SetParent(Target.transform);
            transform.localPosition = Vector2.zero;
            // Multiplying by startFlip matches the rune to the target's facing. If the target's x
            // scale was exactly 0, startFlip is 0 and the rune's x scale becomes 0.
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * startFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

            // Set rune offset based on individual configs
            switch (Target.TargetMachine)
            {
                // Enemy types with an empty case, and any type not listed, keep the rune at its
                // prefab position.
                case MachineMarker.ArcaneOrb:
                    break;
                case MachineMarker.BloodSlime:
                    break;
                case MachineMarker.Dummy:
                    break;
                case MachineMarker.Chicken:
                    break;
                case MachineMarker.FireImp:
                    break;
                case MachineMarker.Skeleton:
                    break;
                case MachineMarker.BloodHound:
                    break;
                case MachineMarker.Terrarian:
                    break;
                case MachineMarker.Hrimthur:
                    break;
                case MachineMarker.Grootslang:
                    break;
                case MachineMarker.Cherufe:
                    break;
                case MachineMarker.Lampetia:
                    break;
                case MachineMarker.Charybdis:
                    break;
                case MachineMarker.Reaper:
                    break;
                case MachineMarker.EarthGolem:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.2f);
                    break;
                case MachineMarker.EarthSlime:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1f);
                    break;
                case MachineMarker.EarthImp:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.Venus:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.6f);
                    break;
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.FlameServant1:
                    break;
                case MachineMarker.FlameServant2:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
                    break;
                case MachineMarker.FlameServant3:
                    break;
                case MachineMarker.Gullinbursti:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.8f);
                    break;
                case MachineMarker.Surtr:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.6f);
                    break;
                case MachineMarker.CoilEel:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.CoralTrickster:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.5f);
                    break;
                case MachineMarker.Medusozoa:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.4f);
                    break;
                case MachineMarker.YoungHafgufa:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 3.8f);
                    break;
                case MachineMarker.Bluecap:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.22f);
                    break;
                case MachineMarker.Catoblepas:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2.5f);
                    break;
                case MachineMarker.Jotunn:
                    runeOverHeadTransform.localPosition = new Vector2(-0.5f, 2.9f);
                    break;
                case MachineMarker.PolarChameleon:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.77f);
                    break;
                case MachineMarker.GhoulTree:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 4.1f);
                    break;
                case MachineMarker.Graven:
                    runeOverHeadTransform.localPosition = new Vector2(-0.16f, 2.75f);
                    break;
                case MachineMarker.RedMistRaven:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 3.4f);
                    break;
                case MachineMarker.WildHunt:
                    runeOverHeadTransform.localPosition = new Vector2(0.4f, 1.44f);
                    break;
                default:
                    break;
            }
        }
    }

    /// <summary>
    /// Deals constant feeble blood damage overtime
    /// </summary>
    protected override void Tick()
    {
        // Example with the defaults and no extra damage: three distinct enemies in range each take
        // 2 Blood damage, and the target heals 2 × 0.5 = 1 per enemy, 3 in all. With no enemies in
        // range, nothing happens, not even the visual.
        for (int i = 0; i < enemiesInRange.Count; i++)
        {
            // IndexOf returns an enemy's first position, so only its first entry is processed and
            // repeat entries are skipped.
            if (enemiesInRange.IndexOf(enemiesInRange[i]) != i) continue;
            enemiesInRange[i].TakeDamage(damageToEachEnemy + extraDamageForEachTick, elements, SpellType.None, false);

            // Other enemies are still damaged if the target is gone; only the visual and the
            // healing need the target.
            if (Target)
            {
                if (_transfusionEffectPrefab == null)
                {
                    _transfusionEffectPrefab = Instantiate(transfusionEffect, Target.transform, false);
                    // Sets the local position to zero after parenting to the target, so it
                    // is placed at the target.
                    _transfusionEffectPrefab.transform.localPosition = Vector2.zero;
                }

                // Heal runs inside the loop, so the target regains health once per enemy damaged
                // rather than once per Tick.
                Target.Heal((damageToEachEnemy + extraDamageForEachTick) * healthRegainedPercentage);
            }
        }
    }

    protected override void Update()
    {
        base.Update();
        // Start already applied startFlip, so each later change of sign negates the rune's x scale
        // once more and keeps it mirrored with the target.
        if(Target != null)
        {
            int newFlip = 1;
            if (Target.transform.localScale.x > 0)
            {
                newFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                newFlip = -1;
            }
            if (newFlip != startFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1f, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                startFlip = newFlip;
            }
        }
    }

    /// <summary>
    /// The target itself is excluded, so it never drains its own blood.
    /// </summary>
    private void OnTriggerEnter2D(Collider2D collision)
    {
        if (collision.GetComponent<Enemy>() is Enemy enemy && enemy != Target)
        {
            // No duplicate check, so an enemy with two colliders is listed twice; Tick drains it once.
            enemiesInRange.Add(enemy);            
        }
    }

    /// <summary>
    /// List.Remove drops only the first matching entry, so an enemy added twice stays listed until
    /// both of its colliders have left.
    /// </summary>
    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Enemy>() is Enemy enemy && enemy != Target)
        {
            enemiesInRange.Remove(enemy);
        }
    }
}
