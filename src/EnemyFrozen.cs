/*
 * Freezes an enemy in place for its immobilize time, shows an ice effect on it and deals frost
 * damage when the time runs out. Enter stops the animation and physics, spawns the effect from the
 * pool with the same duration, parents it to the enemy and shifts it to an offset for that kind of
 * enemy. Execute counts down and starts the effect's destroy animation shortly before the end. It
 * then deals damage and, if the enemy survives, returns it to movement. Exit unlocks motion except
 * rotation.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "EnemyFrozen", menuName = "States/EnemyFrozen", order = 1)]
public class EnemyFrozen : EnemyStatusStates
{
    /// <summary>
    /// Shared by every enemy frozen through this asset, so clearing it reaches all of their
    /// effects.
    /// </summary>
    private List<ArchSpellEffectDestructer> aseds = new List<ArchSpellEffectDestructer>();
    [SerializeField] private ArchSpellEffectDestructer absoluteZeroEffectPrefab;
    /// <summary>
    /// Holds only the most recently spawned effect; each Enter overwrites it.
    /// </summary>
    private ArchSpellEffectDestructer ased;
    /// <summary>
    /// Damage dealt once as the freeze ends, marked as frost through elements.
    /// </summary>
    [SerializeField] private int frozenDamage = 20;
    private SpellElement[] elements = new SpellElement[] { SpellElement.Frost };

    public static EnemyFrozen Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.Anim.SetFloat("Vertical", 0);
        user.Anim.SetFloat("Horizontal", 0);
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeAll;

        ased = UnityObjectPool.Spawn(absoluteZeroEffectPrefab);
        // The effect is given the enemy's remaining freeze time.
        ased.Init(user.ImmobilizedTimer);
        ased.transform.SetParent(user.transform);
        aseds.Add(ased);

        // Offsets place the effect on each kind of enemy; kinds not listed leave the effect where
        // it was spawned.
        switch (user.TargetMachine)
        {
            case MachineMarker.EarthGolem:
                ased.transform.localPosition = new Vector3(-.024f, -.84f);
                break;
            case MachineMarker.EarthSlime:
                ased.transform.localPosition = new Vector3(-.03f, .12f);
                break;
            case MachineMarker.PolarChameleon:
                ased.transform.localPosition = new Vector3(-.24f, -.88f);
                break;
            case MachineMarker.Bluecap:
                ased.transform.localPosition = new Vector3(-.2f, -.76f);
                break;
            case MachineMarker.FlameServant2:
                ased.transform.localPosition = new Vector3(.08f, -.16f);
                break;
            case MachineMarker.Surtr:
                ased.transform.localPosition = new Vector3(.04f, -.89f);
                break;
            case MachineMarker.Gullinbursti:
                ased.transform.localPosition = new Vector3(.03f, -.36f);
                break;
            case MachineMarker.FafnirianDragon:
                ased.transform.localPosition = new Vector3(-.52f, -.69f);
                break;
            case MachineMarker.CoralTrickster:
                ased.transform.localPosition = new Vector3(.02f, -.33f);
                break;
            case MachineMarker.YoungHafgufa:
                ased.transform.localPosition = new Vector3(-.42f, -2.03f);
                break;
            case MachineMarker.CoilEel:
                ased.transform.localPosition = new Vector3(.00f, -2.37f);
                break;
            case MachineMarker.Medusozoa:
                ased.transform.localPosition = new Vector3(-.32f, -.85f);
                break;
            case MachineMarker.RedMistRaven:
                ased.transform.localPosition = new Vector3(.2f, -1.9f);
                break;
            case MachineMarker.GhoulTree:
                ased.transform.localPosition = new Vector3(.02f, -1.95f);
                break;
            case MachineMarker.WildHunt:
                ased.transform.localPosition = new Vector3(.145f, -.16f);
                break;
            case MachineMarker.Jotunn:
                ased.transform.localPosition = new Vector3(-.31f, -1.42f);
                break;
            case MachineMarker.Catoblepas:
                ased.transform.localPosition = new Vector3(-.52f, -.87f);
                break;
            case MachineMarker.Graven:
                ased.transform.localPosition = new Vector3(-.09f, -.86f);
                break;
            case MachineMarker.Venus:
                ased.transform.localPosition = new Vector3(-.045f, -.212f);
                break;
            case MachineMarker.EarthImp:
                ased.transform.localPosition = new Vector3(-.04f, -1.04f);
                break;
        }

        base.Enter(user);
    }

    public override void Execute(Enemy user)
    {
        user.ImmobilizedTimer = user.ImmobilizedTimer - Time.deltaTime;

        // With 0.7 seconds left, every tracked effect is told to play its destroy animation, and
        // the list is emptied so this happens only once. For example, a 3 second freeze triggers
        // it 2.3 seconds in.
        if (user.ImmobilizedTimer < .7f)

        {
            foreach (ArchSpellEffectDestructer i in aseds)
            {
                // Unity's bool check skips effects that were already destroyed.
                if (i)
                {
                    i.GetComponent<Animator>().SetBool("Destroy", true);
                }
            }
            aseds.Clear();
        }

        if (user.ImmobilizedTimer <= 0)
        {
            user.TakeDamage(frozenDamage, elements, SpellType.None, false);
            // Only a survivor is sent back to movement here.
            if (user.CurrentHealth > 0)
            {
                user.MachineInstance.ChangeState<EnemyMovement>(user);
            }
        }
    }

    public override void Exit(Enemy user)
    {
        // Motion is restored with rotation still locked, not to whatever constraints the enemy had
        // before Enter.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        base.Exit(user);
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Only death interrupts a freeze; other states wait for the timer.
        if (targetState == EnemyDeath.Instance)
        {
            return true;
        }
        if (user.ImmobilizedTimer <= 0)
        {
            return true;
        }
        return false;
    }

    public override State SetStateInstance()
    {
        Instance = this;

        return Instance;
    }
}
