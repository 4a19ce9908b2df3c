/*
 * Runs an Ally's spawn phase. Enter spawns a pooled fade effect and parents it to the ally, stops
 * pathing, and fills the ally's path targets according to its TargetMachine. It also sets the
 * ally's timers, heals it by its missing health and shows its health bar. Execute holds the ally
 * in place and counts ImmobilizedTimer down. When the timer reaches zero it switches to AllyMove
 * and turns on the AllyTargeting additive state. IsReadyToExit refuses any transition until that
 * timer has expired, and Exit releases the position freeze.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AlllySpawn", menuName = "States/AlllySpawn", order = 1)]
public class AlllySpawn : AllyStates
{
    public static AlllySpawn Instance { get; private set; }

    [SerializeField]
    private string stateName = "AlllySpawn";
    [SerializeField]
    private EnemySpawnFade enemySpawnPrefab;
    [SerializeField]
    private float immobalizedTime;

    public override void Enter(Ally user)
    {
        EnemySpawnFade enemySpawnEffect = UnityObjectPool.Spawn<EnemySpawnFade>(enemySpawnPrefab, true, false, true);
        enemySpawnEffect.Timer = immobalizedTime;
        Animator fadeAnim = enemySpawnEffect.GetComponent<Animator>();
        // Scales playback so a one-second clip lasts exactly immobalizedTime; for example, 2
        // seconds gives speed 0.5.
        fadeAnim.speed = 1 / immobalizedTime;
        fadeAnim.transform.SetParent(user.transform);

        // Path movement and searching stay off for the whole immobilised period; Execute hands
        // control to AllyMove only after the timer ends.
        if(user.MyPathing != null)
        {
            user.MyPathing.canMove = false;
            user.MyPathing.canSearch = false;
        }

        // Cherufe targets the player; Reaper, Hrimthur, Lampetia and Grootslang target enemies;
        // Charybdis only moves the effect, and any other marker leaves the effect where it
        // spawned.
        switch (user.TargetMachine)
        {
            case MachineMarker.Cherufe:
                fadeAnim.transform.localPosition = new Vector2(0, -1f);
                user.MyPathing.targets.Add(GameManager.Player.transform);
                break;
            case MachineMarker.Reaper:
                fadeAnim.transform.localPosition = new Vector2(0, -1f);
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
                {
                    // Skips enemies already in EnemyDeath and inactive pooled objects, so only
                    // live enemies become path targets.
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath) &&
                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].gameObject.activeSelf)
                        user.MyPathing.targets.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform);
                }
                break;
            case MachineMarker.Hrimthur:
                fadeAnim.transform.localPosition = new Vector2(0, -2f);
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
                {
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath) &&
                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].gameObject.activeSelf)
                        user.MyPathing.targets.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform);
                }
                break;
            case MachineMarker.Lampetia:
                fadeAnim.transform.localPosition = new Vector2(0, -1f);
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
                {
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath) &&
                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].gameObject.activeSelf)
                        user.MyPathing.targets.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform);
                }
                break;
            case MachineMarker.Grootslang:
                for (int i = 0; i < UnitySingleton<GameManager>.Instance.EnemiesInArena.Count; i++)
                {
                    if (UnitySingleton<GameManager>.Instance.EnemiesInArena[i].ActiveState.StateType != typeof(EnemyDeath) &&
                    UnitySingleton<GameManager>.Instance.EnemiesInArena[i].gameObject.activeSelf)
                        user.MyPathing.targets.Add(UnitySingleton<GameManager>.Instance.EnemiesInArena[i].transform);
                }
                fadeAnim.transform.localPosition = new Vector2(0, -1f);
                break;
            case MachineMarker.Charybdis:
                fadeAnim.transform.localPosition = new Vector2(0, -1f);
                break;
            default:
                break;
        }

        // The fade-in uses the same duration as the immobilisation, so the ally finishes appearing
        // as it becomes able to move.
        user.ImmobilizedTimer = immobalizedTime;
        user.GetComponent<FadeIn>().Timer = immobalizedTime;
        // Passing MaxHealth minus CurrentHealth heals by exactly the missing amount; for example,
        // 100 max and 40 current heals 60.
        user.Heal(user.MaxHealth - user.CurrentHealth);
        user.HealthBar.gameObject.SetActive(true);
    }

    public override void Execute(Ally user)
    {
        // Reapplied every frame so nothing can unfreeze the body while the ally is spawning.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezePosition | RigidbodyConstraints2D.FreezeRotation;
        user.ImmobilizedTimer -= Time.deltaTime;

        if(user.ImmobilizedTimer <= 0)
        {
            // The timer is already at or below zero here, so IsReadyToExit allows this change;
            // targeting is activated only after AllyMove is the active state.
            user.MachineInstance.ChangeState<AllyMove>(user);
            user.MachineInstance.ActivateAdditiveState<AllyTargeting>(user);
        }
    }

    public override void Exit(Ally user)
    {
        // Keeps rotation frozen but frees position so AllyMove can move the body.
        user.RigidBody2D.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public override bool IsReadyToExit(Ally user, State targetState)
    {
        return user.ImmobilizedTimer <= 0;
    }

    public override void SetStateType()
    {
        StateType = typeof(AlllySpawn);
    }

    public override void SetStateName()
    {
        StateName = stateName;
    }

    public override State SetStateInstance()
    {
        // Other states compare transition targets against this static reference, as
        // AllyAttack.IsReadyToExit does.
        Instance = this;
        return Instance;
    }
}
