/*
 * Three-second special attack in which the boss stops and stays immune. During it, the boss
 * repeatedly casts a fire nova around itself and fireballs at the player, each on its own cooldown
 * equal to that spell's casting time. The state can only be left once the three seconds have
 * passed, and then it returns to movement.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "AshbelFireFlurry", menuName = "States/AshbelFireFlurry", order = 1)]
public class AshbelFireFlurry : EnemySpecialAttack
{
    public static AshbelFireFlurry Instance { get; private set; }

    [SerializeField]
    SpellCast fireBallFlurry;
    [SerializeField]
    SpellCast fireNovaProtector;

    float activeTimer;
    float timerBetweenFireBalls;
    float timerBetweenFireNovas;

    public override void Enter(Enemy user)
    {
        activeTimer = 3f;
        // Both spell timers start at zero, so each spell fires on the first Execute.
        timerBetweenFireBalls = 0;
        timerBetweenFireNovas = 0;
        user.Stop();
        // Immunity lasts exactly as long as the flurry.
        user.ImmuneTimer = activeTimer;
    }

    public override void Execute(Enemy user)
    {
        user.Anim.Play("CastTrapStrike");
        activeTimer -= Time.deltaTime;
        timerBetweenFireBalls -= Time.deltaTime;
        timerBetweenFireNovas -= Time.deltaTime;

        if (timerBetweenFireNovas <= 0)
        {
            // E.g. a casting time of 0.5 gives about six novas across the three seconds.
            timerBetweenFireNovas = fireNovaProtector.CastingTime;
            fireNovaProtector.CastSpell(user.transform.position, Vector2.zero, user);
        }

        if (timerBetweenFireBalls <= 0)
        {
            timerBetweenFireBalls = fireBallFlurry.CastingTime;
            fireBallFlurry.CastSpell(user.transform.position, GameManager.Player.transform.Pos2D(), user, user.transform);
        }

        if (activeTimer <= 0)
        {
            user.MachineInstance.ChangeState<EnemyMovement>(user);
        }
    }

    public override bool IsReadyToExit(Enemy user, State targetState)
    {
        if (activeTimer <= 0)
            return true;

        return false;
    }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
}
