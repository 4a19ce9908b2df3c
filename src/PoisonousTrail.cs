/*
 * An additive enemy state that drops a poison cloud each time the enemy takes damage. Enter
 * subscribes SpawnCloud to OnDamageTaken and Exit unsubscribes it. The two calls must stay paired,
 * or clouds keep spawning after exit or spawn twice per hit.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "PoisonousTrail", menuName = "States/PoisonousTrail", order = 1)]
public class PoisonousTrail : EnemyStates, IAdditiveState<Enemy>
{

    [SerializeField] private string stateName = "PoisonousTrail";

    [SerializeField] private PoisonPlayer poisonousTrail = default;


    public static PoisonousTrail Instance { get; private set; }

    public override void Enter(Enemy user)
    {
        user.OnDamageTaken += SpawnCloud;
    }

    private void SpawnCloud(object sender, CustomEventArgs e)
    {
        PoisonPlayer poisonTrail = Instantiate(poisonousTrail) as PoisonPlayer;

        // The cloud goes to the event's TargetSender position, not to the user's.
        poisonTrail.transform.position = e.TargetSender.transform.position;
    }

    public override void Exit(Enemy user)
    {
        user.OnDamageTaken -= SpawnCloud;
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        // Never blocks a transition.
        return true;
    }

    public override void SetStateType() { StateType = typeof(PoisonousTrail); }
    public override void SetStateName() { StateName = stateName; }
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
