using MasterAudio = DarkTonic.MasterAudio;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "EnemySpecialAttackSpellCast", menuName = "States/EnemySpecialAttackSpellCast", order = 1)]
public class EnemySpecialAttackSpellCast : EnemySpecialAttack
{

    [SerializeField]
    private List<SpellCast> casts;
    private Dictionary<Enemy, EnemySpell> spellsActive = new Dictionary<Enemy, EnemySpell>();

    #region Properties

    //Static instance for singleton pattern
    public static EnemySpecialAttackSpellCast Instance { get; private set; }
    #endregion

    #region Methods

    /// <summary>
    /// Calls this method when state first enter
    /// </summary>
    public override void Enter(Enemy user)
    {
        // Until the first cast for an enemy, the special runs the normal special-attack entry.
        if (!spellsActive.ContainsKey(user))
        {
            base.Enter(user);

        }
        else if(user.TargetMachine != MachineMarker.Graven)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
    }

    private void DestroySpecSpell(Enemy obj)
    {
        UnityObjectPool.Despawn(spellsActive[obj]);
        spellsActive.Remove(obj);
    }

    /// <summary>
    /// Calls this method every frame while state is Active
    /// </summary>
    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer -= Time.deltaTime;
        user.SpecielAttackTimer -= Time.deltaTime;
        user.SpecielAttackDamageDelayTimer -= Time.deltaTime;
        if (user.SpecielAttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            user.CanAttack = false;
            if (!spellsActive.ContainsKey(user))
            {
                // Find returns null when no SpellCast matches this machine, and then the call
                // throws.
                spellsActive.Add(user, casts.Find(c => c.target == user.TargetMachine).CastSpell(user.transform.position, user.Target, user, user.transform, true));
                // The first spell is despawned when the enemy dies.
                EnemyDeath.Instance.AddOnDeathEnter(user, DestroySpecSpell);
            }
            else
            {
                // Later casts are not stored, so death despawns only the first spell.
                casts.Find(c => c.target == user.TargetMachine).CastSpell(user.transform.position, user.Target, user, user.transform, true);
            }

            switch (user.TargetMachine)
            {
                case MachineMarker.GhoulTree:
                    // The sound check keeps the cast sound from stacking when casts overlap.
                    if (!MasterAudio.MasterAudio.IsSoundGroupPlaying("Ghoul_Tree_NA_1"))
                    {
                        MasterAudio.MasterAudio.PlaySound("Ghoul_Tree_NA_1");
                    }
                    break;
                case MachineMarker.Graven:
                    if (!MasterAudio.MasterAudio.IsSoundGroupPlaying("Graven_NA_1"))
                    {
                        MasterAudio.MasterAudio.PlaySound("Graven_NA_1");
                    }
                    break;
                default: break;
            }
        }

        //Change State if Timers
        if (user.SpecielAttackTimer <= 0 && user.ImmobilizedTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
        else if (user.ImmobilizedTimer >0 && user.ReferenceState)
        {
            user.MachineInstance.ChangeState(user.ReferenceState, user);
        }

    }

    /// <summary>
    /// Calls this method when state exits
    /// </summary>
    public override void Exit(Enemy user)
    {
        base.Exit(user);
        if (user.TargetMachine != MachineMarker.Graven)
        {
            // Graven is left free to move after casting; every other machine stays fully frozen.
            user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;
        }
    }

    /// <summary>
    /// You can use this method to prevent state from exiting even if you are calling ChangeState
    /// </summary>
    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        return true;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
