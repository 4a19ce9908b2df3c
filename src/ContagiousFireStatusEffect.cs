/*
 * Spreads fire on death: when the target dies and its last damage included Fire, every other enemy
 * inside this object's trigger gets a new burn effect. For any target that is not a Dummy, Start
 * records its facing, mirrors and positions the rune, and registers OnTargetDeath with the
 * target's Health. The trigger callbacks keep the list of nearby enemies that OnTargetDeath reads,
 * and Update keeps the rune mirrored with the target. OnDestroy takes the death handler off again,
 * under the same condition Start used.
 */
using System.Linq;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Cast from custom cerenits, when target dies of fire the roane will jump to all in rage and ignite them
/// </summary>
public class ContagiousFireStatusEffect : StatusEffect
{
    /// <summary>
    /// Fetches the prefab for the burn statu effect to cast to other enemies
    /// </summary>
    [SerializeField]
    private BurnStatusEffect burnPrefab;
    /// <summary>
    /// spell hit animation
    /// </summary>
    [SerializeField]
    private GameObject deathEffectprefab;
    [SerializeField]
    private Transform runeOverHeadTransform;

    /// <summary>
    /// Enemies inside this object's trigger, kept by the two trigger callbacks. An enemy with more
    /// than one collider can appear twice.
    /// </summary>
    List<Enemy> enemiesInRange = new List<Enemy>();
    /// <summary>
    /// Sign of the target's x scale at the last check. It stays 0 for Dummy targets and for a
    /// target whose x scale was exactly zero at Start.
    /// </summary>
    int oldFlip = 0;

    void Start()
    {
        // Dummy targets get no setup: no rune placement and no death handler, so fire never
        // spreads from them.
        if (Target && Target.TargetMachine != MachineMarker.Dummy)
        {
            if (Target.transform.localScale.x > 0)
            {
                oldFlip = 1;
            }
            else if (Target.transform.localScale.x < 0)
            {
                oldFlip = -1;
            }
            // This puts the effect on the target only if it is already parented to it; this class
            // does not parent it.
            transform.localPosition = Vector2.zero;
            runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * oldFlip, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);

            // Pushes the event handler onto event stack
            Target.Health.PushOnDeathAction(OnTargetDeath);

            // Set rune offset based on individual configs
            switch (Target.TargetMachine)
            {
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
                    // Venus and FlameServant2 use 2 and 1.9 here, a little higher than in the
                    // other rune effects.
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.FafnirianDragon:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 2f);
                    break;
                case MachineMarker.FlameServant1:
                    break;
                case MachineMarker.FlameServant2:
                    runeOverHeadTransform.localPosition = new Vector2(0f, 1.9f);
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
    /// Event handler on death of target
    /// </summary>
    private void OnTargetDeath()
    {
        // Any Fire entry counts, so a killing hit that mixed Fire with other elements still
        // spreads. With no Fire, the death passes with no effect here.
        if (Target.ElementsDamagedByLast.Any(e => e == SpellElement.Fire))
        {
            // The death visual spawns in world space at the target's position, tilted -66 degrees
            // about the x axis.
            Instantiate(deathEffectprefab, Target.transform.position, Quaternion.Euler(-66, 0, 0));

            for (int i = 0; i < enemiesInRange.Count; i++)
            {
                // One new burn per enemy in range, parented to it; an enemy listed twice (two
                // colliders) burns once.
                if (enemiesInRange.IndexOf(enemiesInRange[i]) != i) continue;
                BurnStatusEffect burnEffect = Instantiate(burnPrefab);
                // Parenting makes each new burn move with its new host rather than stay where it
                // was placed.
                burnEffect.transform.SetParent(enemiesInRange[i].transform);
                burnEffect.Init(null, enemiesInRange[i], 0, 0, 0, null, true, false);
            }
        }
    }

    /// <summary>
    /// Nothing to do here, hook is already subscribed in start
    /// </summary>
    protected override void Tick()
    {
    }

    protected override void Update()
    {
        // For a Dummy target oldFlip is 0, so the first Update mirrors the rune once; after that
        // it mirrors once per change of sign.
        base.Update();
        if (Target != null)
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
            if (newFlip != oldFlip)
            {
                runeOverHeadTransform.localScale = new Vector3(runeOverHeadTransform.localScale.x * -1f, runeOverHeadTransform.localScale.y, runeOverHeadTransform.localScale.z);
                oldFlip = newFlip;
            }
        }
    }

    private void OnTriggerEnter2D(Collider2D collision)
    {
        // The target is excluded, so it never counts among the enemies that catch fire from it.
        if (collision.GetComponent<Enemy>() is Enemy enemy && enemy != Target)
        {
            enemiesInRange.Add(enemy);
        }
    }

    private void OnTriggerExit2D(Collider2D collision)
    {
        if (collision.GetComponent<Enemy>() is Enemy enemy && enemy != Target)
        {
            // Remove drops one entry per exit, matching the one entry added per enter.
            enemiesInRange.Remove(enemy);
        }
    }

    protected override void OnDestroy()
    {
        // This is the same condition as Start, so the handler is only removed from targets that
        // went through Start's setup; it is removed before the base cleanup runs.
        if (Target && Target.TargetMachine != MachineMarker.Dummy)
        {
            Target.Health.Ondeath -= OnTargetDeath;
        }
        base.OnDestroy();
    }
}
