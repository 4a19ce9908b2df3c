/*
 * Additive player state that fires the spell chosen in PlayerChanneling.Instance.SpellToCast.
 * SpawnSpell creates the spell object from the player's position, aim and velocity, starts the
 * spell's cooldown and charges mana or health. Spells other than FlameDash deactivate the state
 * right after casting, while FlameDash leaves it active.
 */
using System;
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "PlayerCasting", menuName = "States/PlayerCasting", order = 1)]
public class PlayerCasting : PlayerStates, IAdditiveState<Player>
{
    public Color Mana;
    public Color Damage;
    public Color PickUp;
    public Color Heal;

    /// <summary>
    /// One-shot surcharge added to the next cast's cost, then reset to zero.
    /// </summary>
    [NonSerialized] internal int ExtraResourceCost;
    /// <summary>
    /// Subtracted from the spell's base cooldown and kept across casts.
    /// </summary>
    [NonSerialized] internal float cooldownChange;
    /// <summary>
    /// Invoked with false on each cast, before the spell object is created.
    /// </summary>
    internal Action<bool> OnCastSpell;

    [SerializeField]  private string stateName = "PlayerCasting";

    public static PlayerCasting Instance { get; private set; }

    public override void Enter(Player user)
    {
        // FlameDash casts the same way, but the state is not deactivated here.
        if (PlayerChanneling.Instance.SpellToCast.Spell.SpellPrefab.Spell == SpellEnum.FlameDash)
        {
            SpawnSpell(user);          
        }
        else
        {//Generic way of casting spells by spawning the a SpellObject(FireBall etc.)
            SpawnSpell(user);
            user.MachineInstance.DeactivateAdditiveState(user, this);
        }
    }

    private void SpawnSpell(Player user)
    {
        // Requests the achievement unlock on every cast.
        UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Helping");

        if (PlayerChanneling.Instance.SpellToCast.Spell.Element != SpellElement.Fire)
        {
            PlayerInfo.Instance.CastNonFireSpell = true;
        }

        if (OnCastSpell != null)
        {
            OnCastSpell(false);
        }

        PlayerChanneling.Instance.SpellToCast.CreateSpellObject(new SpellCreationParams(user, user.transform.Pos2D(), PlayerChanneling.Instance.Aim, user.Character.Velocity));
        user.SetSelectedSpellCooldown(PlayerChanneling.Instance.SpellToCast.Spell.SpellPrefab.Cooldown - cooldownChange);

        if (PlayerChanneling.Instance.SpellToCast.Spell.ResourceType == ResourceType.Mana)
        {
            // Example: a cost of 10 with ExtraResourceCost 5 removes 15 mana and shows the label
            // "- 15" in the Mana color.
            user.CurrentMana -= PlayerChanneling.Instance.SpellToCast.Spell.ResourceCost + ExtraResourceCost;
            GameManager.ObjectBuilder.BuildFlyingLabelText(user.transform.position, "- " + (PlayerChanneling.Instance.SpellToCast.Spell.ResourceCost + ExtraResourceCost).ToString(), Mana, false);
        }
        else if (PlayerChanneling.Instance.SpellToCast.Spell.ResourceType == ResourceType.Health)
        {
            // Health-cost spells charge the same total through TakeDamage.
            user.TakeDamage(PlayerChanneling.Instance.SpellToCast.Spell.ResourceCost + ExtraResourceCost, null, false);
        }

        ExtraResourceCost = 0;
    }

    public override void Execute(Player user)
    {
    }

    public override void Exit(Player user)
    {
    }

    public override bool IsReadyToExit(Player user, State targetState)
    {
        return true;
    }

    public override void SetStateType()
    {
        StateType = typeof(PlayerCasting);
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
