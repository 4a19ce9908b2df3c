/*
 * An ally slam attack. It roots the ally and plays the attack animation. When the damage delay
 * ends, it shows dust and cracks, shakes the camera and damages every enemy within AttackRange. It
 * also stuns those enemies for 2 s, except five marked enemy types. It returns to AllyMove when
 * AttackTimer runs out. Exit sets CanAttack back to true and starts the cooldown.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

[CreateAssetMenu(fileName = "RockGolemSlam", menuName = "States/RockGolemSlam", order = 1)]
public class RockGolemSlam : AllyStates
{

    [SerializeField] private string stateName = "GolemSlam";

    [SerializeField] private FadeOut attackDustPrefab;
    [SerializeField] private GameObject attackCracksPrefab;

    public static RockGolemSlam Instance { get; private set; }

    public override void Enter(Ally user)
    {
        user.Anim.Play("AttackRight");
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        // Both timers are set on entry, so each slam restarts them.
        user.AttackTimer = user.MyInfo.AttackTime;
        user.AttackDamageDelayTimer = user.MyInfo.AttackDamageDelayTime;
    }
    public override void Execute(Ally user)
    {
        user.AttackTimer -= Time.deltaTime;
        user.AttackDamageDelayTimer -= Time.deltaTime;
        // CanAttack limits the slam to one per entry. Exit sets it back to true.
        if (user.AttackDamageDelayTimer <= 0f && user.CanAttack)
        {
            user.CanAttack = false;
            FadeOut dustInstance = Instantiate(attackDustPrefab);
            dustInstance.transform.position = user.transform.position;
            // The dust scales with the range on all axes, so a range of 3 gives scale 3.
            dustInstance.transform.localScale = new Vector3(user.MyInfo.AttackRange, user.MyInfo.AttackRange, user.MyInfo.AttackRange);
            // The cracks are placed one unit below the dust, in world space, with no parent.
            Vector2 cracksPosition = new Vector2(dustInstance.transform.position.x, dustInstance.transform.position.y - 1.0f);
            GameObject cracksInstance = Instantiate(attackCracksPrefab, cracksPosition, Quaternion.identity);
            CameraShake.Shake(0.1f, 0.2f);
            for (int i = 0; i < GameManager.Instance.EnemiesInArena.Count; i++)
            {
                // A 2D distance check that includes enemies exactly at AttackRange.
                if (Vector2.Distance(user.transform.Pos2D(), GameManager.Instance.EnemiesInArena[i].transform.Pos2D())  <= user.MyInfo.AttackRange)
                {
                    user.SpellObject.DamageEnemy(GameManager.Instance.EnemiesInArena[i]);
                    // Enemies with these five markers are still damaged but are never stunned.
                    if (GameManager.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Terrarian && 
                        GameManager.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Ashbel && 
                        GameManager.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Elymas &&
                        GameManager.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Neve &&
                        GameManager.Instance.EnemiesInArena[i].TargetMachine != MachineMarker.Parthax)
                    {
                        // The timer is set before the stun state is requested.
                        GameManager.Instance.EnemiesInArena[i].ImmobilizedTimer = 2f;
                        GameManager.Instance.EnemiesInArena[i].MachineInstance.ChangeState(EnemyStunned.Instance, GameManager.Instance.EnemiesInArena[i]);
                    }
                }
            }

            // The sound starts only if its group isn't already playing.
            if (!MasterAudio.IsSoundGroupPlaying("Frost_Weaver_Stamp_1"))
                MasterAudio.PlaySound("Frost_Weaver_Stamp_1");

        }


        // The same threshold used by IsReadyToExit, so this request can go ahead.
        if (user.AttackTimer <= 0f)
        {
            user.MachineInstance.ChangeState<AllyMove>(user);
        }

    }

    public override void Exit(Ally user)
    {
        user.CanAttack = true;
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
        // The cooldown before the next attack comes from TimeBetweenAttacks.
        user.AttackCooldown = user.MyInfo.TimeBetweenAttacks;

    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        if (targetState == AllyDeath.Instance)
        {
            return true;
        }
        return user.AttackTimer <= 0.0f;
    }


    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void SetStateName() { StateName = stateName; }
    /// <summary>
    /// The state registers its StateType as AllyAttack.
    /// </summary>
    public override void SetStateType() { StateType = typeof(AllyAttack); }
}
