/*
 * Scripted boss cast for the Terrarian. Each entry queues clones of the cast for that entry
 * number, one per configured spawn position, each with a staggered start. The first entry also
 * spawns enemies and starts watching for one remaining enemy. Every frame it keeps the projectile
 * prerequisite off before the base cast logic runs.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianScriptedCast", menuName = "States/TerrarianScriptedCast", order = 1)]
public class TerrarianScriptedCast : ScriptedBossCast
{
    public static TerrarianScriptedCast Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        base.Enter(user);
        // enterCount is set by base.Enter, so it must be called first. The value 1 marks the first
        // scripted cast.
        if (enterCount == 1)
        {
            // Skips the spawn if the boss died during this transition.
            if (user.CurrentHealth > 0f)
            {
                SpawnEnemies();
                user.MachineInstance.ActivateAdditiveState(user, BossCheckForOneEnemy.Instance);
            }
        }
        // Entry n reads index n-1, so the positions and casts lists need at least as many entries
        // as the state is entered.
        for (int i = 0; i < positionsForScriptedEffects[enterCount - 1].SpawnPositions.Length; i++)
        {
            // The start delay grows by a third of a second per position. For example, three
            // positions start at 0, 0.333 and 0.667 seconds.
            castTimers.Add(castsForScriptedEffect[enterCount - 1].Clone(), i / 3f);
        }
    }

    public override void Execute(Enemy user)
    {
        if (user.ProjectilePrerequisite != null)
        {
            // Forcing this off every frame stops the boss's normal projectile casting while the
            // scripted cast runs.
            user.ProjectilePrerequisite.SetAchievedPrerequisite(false);
        }
        base.Execute(user);
    }

    public override void Exit(Enemy user)
    {
        if (enterCount == 1)
        {
            // After the first scripted cast, the animation speed doubles and base.Exit is skipped.
            // Both cf1 and cf2 are destroyed only when both still exist.
            user.Anim.speed *= 2f;
            if (cf1 && cf2)
            {
                Destroy(cf1.gameObject);
                Destroy(cf2.gameObject);
            }
        }
        else
        {
            base.Exit(user);
        }
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
