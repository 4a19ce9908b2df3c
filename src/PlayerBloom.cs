/*
 * Additive player state that heals once per activation. Enter attaches a bloom effect to the
 * player, and Execute heals by playerHeal and then deactivates the state.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PlayerBloom", menuName = "States/PlayerBloom", order = 1)]
public class PlayerBloom : PlayerStates, IAdditiveState<Player>
{
    [SerializeField] string stateName = "PlayerBloom";
    [SerializeField] ArchSpellEffectDestructer bloomEffectPrefab;
    /// <summary>
    /// The amount passed to Heal; the caller sets it before activating the state.
    /// </summary>
    public int playerHeal { get; set; }

    public static PlayerBloom Instance { get; private set; }

    public override void Enter(Player user)
    {
        ArchSpellEffectDestructer x = Instantiate(bloomEffectPrefab);
        x.transform.SetParent(user.transform);
        x.Init(1.5f);
        // Places the effect at the player's x and y, with z at 0.
        x.transform.position = new Vector3(user.transform.position.x, user.transform.position.y);
    }

    public override void Execute(Player user)
    {
        user.Heal(playerHeal);
        user.MachineInstance.DeactivateAdditiveState(user, this);
    }

    public override void Exit(Player user)
    {
        base.Exit(user);
    }

    public override bool IsReadyToExit(Player user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(PlayerBloom);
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
