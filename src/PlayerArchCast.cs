/*
 * Player state for channeling the arch spell in ArchSpellToCast, which must be set before entry.
 * Enter shows a circle effect, pins the player in place, slows the animator to fit the channel
 * time, plays a direction-based channel animation and instantiates the spell prefab at once.
 * Execute counts the channel down. Exit waits for the countdown unless the player dies.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;

[CreateAssetMenu(fileName = "PlayerArchCast", menuName = "States/PlayerArchCast", order = 1)]
public class PlayerArchCast : PlayerStates
{
    [SerializeField] string stateName = "PlayerArchCast";
    float channelingTimer;
    bool instantiatedArchSpell;

    public ArchSpellItem ArchSpellToCast { get; set; }

    public static PlayerArchCast Instance { get; private set; }

    public override void Enter(Player user)
    {
        if (ArchSpellToCast.Element != SpellElement.Fire)
        {
            PlayerInfo.Instance.CastNonFireSpell = true;
        }

        // The circle effect comes from the object pool, sits 1.1 units below the player and fades
        // over the channel time.
        FadeOut fadeOut = UnityObjectPool.Spawn(ArchSpellToCast.SpellPrefab.CircleEffectPrefab, false, false, true);
        fadeOut.transform.position = user.transform.position - new Vector3(0, 1.1f);
        fadeOut.Timer = ArchSpellToCast.SpellPrefab.ChannelingTime;

        instantiatedArchSpell = false;
        channelingTimer = ArchSpellToCast.SpellPrefab.ChannelingTime;

        // Facing is read from the animator before those values are zeroed.
        float x = user.Animator.GetFloat("Horizontal");
        float y = user.Animator.GetFloat("Vertical");

        user.Animator.SetFloat("Horizontal", 0);
        user.Animator.SetFloat("Vertical", 0);
        user.RBody.constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezePositionY | RigidbodyConstraints2D.FreezeRotation;
        // Example: speed 1 with a 2-second channel gives 1 / 2 + 0.1 = 0.6.
        user.Animator.speed /= channelingTimer;
        user.Animator.speed += 0.1f;

        // The animation name joins the active arch spell's element with a direction, such as
        // FireBackChanneling. A y of zero uses the Right variant and leaves FacingDirection
        // unchanged.
        if (y > 0)
        {
            user.Animator.Play(string.Format("{0}BackChanneling", SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element));
            user.FacingDirection = FacingDirection.Up;
        }
        else if (y < 0)
        {
            user.Animator.Play(string.Format("{0}FrontChanneling", SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element));
            user.FacingDirection = FacingDirection.Down;
        }
        else
        {
            user.Animator.Play(string.Format("{0}RightChanneling", SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element));
        }

        instantiatedArchSpell = true;
        UnityEngine.Object.Instantiate(ArchSpellToCast.SpellPrefab);
    }

    public override void Execute(Player user)
    {
        channelingTimer -= Time.deltaTime;
        user.RestrictArchspell();
    }

    public override void Exit(Player user)
    {
        // Frees movement while keeping rotation frozen.
        user.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;
    }

    public override bool IsReadyToExit(Player user, State targetState)
    {
        if (targetState == PlayerDead.Instance)
        {
            return true;
        }

        return channelingTimer <= 0;
    }

    public override void SetStateType()
    {
        StateType = typeof(PlayerArchCast);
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
