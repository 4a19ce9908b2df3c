/*
 * Drives a single melee strike by an Ally. Enter plays the attack animation, freezes the body and
 * loads the attack and damage-delay timers from MyInfo. Execute counts both timers down. When the
 * delay expires, and only once per entry, it damages every arena enemy within AttackRange, adding
 * extra effects that depend on the ally's TargetMachine. When the attack timer runs out it returns
 * to AllyMove. Exit re-arms CanAttack and starts AttackCooldown. IsReadyToExit lets the attack be
 * cut short only by AllyDeath or AlllySpawn.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

[CreateAssetMenu(fileName = "AllyAttack", menuName = "States/AllyAttack", order = 1)]
public class AllyAttack : AllyStates
{
    [SerializeField]
    private string stateName = "AllyAttack";

    [SerializeField]
    private StatusEffect poison;

    public static AllyAttack Instance { get; private set; }

    public override void Enter(Ally user)
    {
        user.Anim.Play("AttackRight");
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation | RigidbodyConstraints2D.FreezePosition;
        user.AttackTimer = user.MyInfo.AttackTime;
        user.AttackDamageDelayTimer = user.MyInfo.AttackDamageDelayTime;
    }

    public override void Execute(Ally user)
    {
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;

        if(user.AttackDamageDelayTimer <= 0 && user.CanAttack)
        {
            // CanAttack is cleared before the loop so the hit lands once per attack; Exit sets it
            // back to true.
            user.CanAttack = false;
            for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
            {
                // Uses a plain 2D distance, so with an AttackRange of 3 an enemy 2.5 units away is
                // hit, as is one exactly 3 units away.
                if (Vector2.Distance(user.transform.Pos2D(),
                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform.Pos2D()) <= user.MyInfo.AttackRange)
                {
                    switch (user.TargetMachine)
                    {
                        case MachineMarker.Charybdis:
                            user.SpellObject.DamageEnemy(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], 1f, false, user.ExtraDamage);
                            break;
                        case MachineMarker.Grootslang:
                            user.SpellObject.DamageEnemy(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], 1f, false, user.ExtraDamage);
                            // Enemies with these five markers can never be poisoned, though they
                            // still take the damage above.
                            if(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Terrarian &&
                                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Ashbel &&
                                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Elymas &&
                                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Neve &&
                                UnitySingleton<GameManager>.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Parthax)
                            {
                                // Random.value lies between 0 and 1, so each eligible enemy in
                                // range has about a 30% chance of being poisoned.
                                if (Random.value <= 0.3f)
                                {
                                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].GiveStatusEffect(user.SpellObject, poison, 3, 3f, 5);
                                }
                            }

                            //Play damage on enemy sound
                            if (!MasterAudio.IsSoundGroupPlaying("Rock_Golem_Hit_1"))
                                MasterAudio.PlaySound("Rock_Golem_Hit_1");

                            break;
                        case MachineMarker.Reaper:
                            user.SpellObject.DamageEnemy(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], 1f, false, user.ExtraDamage);

                            // Heals the player only when the first enemy in the arena list is in
                            // range, so the heal of 5 is applied at most once per attack.
                            if((i == 0))
                                GameManager.Player.Heal(5);

                            //Play damage on enemy sound
                            if (!MasterAudio.IsSoundGroupPlaying("Blood_Dart_1"))
                                MasterAudio.PlaySound("Blood_Dart_1");
                            break;
                        case MachineMarker.Lampetia:
                            user.SpellObject.DamageEnemy(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], 1f, false, user.ExtraDamage);
                            bool isCrit = false;
                            // Heals half of the value MyInfo.PlayerDamage returns, truncated to an
                            // int, for each enemy hit; for example, 7 heals 3. The crit flag is
                            // ignored.
                            GameManager.Player.Heal((int)(user.MyInfo.PlayerDamage(ref isCrit) / 2));

                            //Play damage on enemy sound
                            if (!MasterAudio.IsSoundGroupPlaying("Angel_Damage_1"))
                                MasterAudio.PlaySound("Angel_Damage_1");
                            break;
                        default:
                            user.SpellObject.DamageEnemy(UnitySingleton<GameManager>.Instance.EnemiesInArena[i], 1f, false, user.ExtraDamage);
                            break;
                    }
                }
            }
        }

        // This check is separate from the damage step, so the state's length depends only on
        // AttackTime.
        if (user.AttackTimer <= 0)
        {
            user.MachineInstance.ChangeState<AllyMove>(user);
        }

    }

    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // The cooldown starts only when the state is left, whether it ended normally or was
        // interrupted.
        user.AttackCooldown = user.MyInfo.TimeBetweenAttacks;
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        // Death and respawn override the attack at any moment; every other target state waits for
        // the attack timer to finish.
        if(targetState == AllyDeath.Instance || targetState == AlllySpawn.Instance)
        {
            return true;
        }

        return user.AttackTimer <= 0;
    }

    public override void SetStateType()
    {
        StateType = typeof(AllyAttack);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
