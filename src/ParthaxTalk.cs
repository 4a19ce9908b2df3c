/*
 * Talk-end actions for the Parthax boss. Each clears BossIsTalking and adds a per-frame workAction
 * that counts actionTimer down. StartDrain transforms the boss and casts a drain at the player,
 * and OrbsToShield turns the active orbs into followers. BloodPoolEnemies destroys that drain,
 * turns off every additive state and moves to ParthaxScriptedCast, so it expects StartDrain to
 * have run first.
 */
using UnityEngine;

[CreateAssetMenuAttribute(fileName = "ParthaxTalk", menuName = "States/ParthaxTalk", order = 1)]
public class ParthaxTalk : BossTalk
{
    [SerializeField] SpellCast drainCast;
    [SerializeField] RuntimeAnimatorController transformedAnimator;
    /// <summary>
    /// Set when StartDrain's countdown ends and destroyed by BloodPoolEnemies.
    /// </summary>
    EnemyDrain drain;

    public static ParthaxTalk Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public void StartDrain()
    {
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;
        actionTimer = 1.8f;
        bool check = false;

        // The handler is added with +=, so it joins any workAction already set, and setting
        // workAction to null later ends all of them.
        workAction += delegate (Enemy e)
        {
            e.Anim.runtimeAnimatorController = transformedAnimator;
            actionTimer -= Time.deltaTime;

            // The timer starts at 1.8, so the transform animation plays on the first frame, and
            // check keeps it from playing again.
            if (actionTimer > 0.6f && !check)
            {
                check = true;
                e.Anim.Play("ParthaxTransform");
            }

            if (actionTimer <= 0)
            {
                e.MachineInstance.DeactivateAdditiveState(e, ParthaxAvoid.Instance);
                drain = (EnemyDrain)drainCast.CastSpell(e.transform.position, GameManager.Player.transform.position, e, e.transform, true);
                drain.drainHeal = 6;
                workAction = null;
            }
        };
    }

    public void OrbsToShield()
    {
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;
        actionTimer = 0.6f;

        workAction += delegate (Enemy e)
        {
            e.Anim.Play("CastTrapStrike");
            actionTimer -= Time.deltaTime;

            if (actionTimer <= 0)
            {
                workAction = null;
                ParthaxOrbSpawn.Instance.MoveToFollowers(e);
            }
        };
    }

    public void BloodPoolEnemies()
    {
        UnitySingleton<GameManager>.Instance.BossIsTalking = false;
        actionTimer = 0.6f;
        bool check = false;

        workAction += delegate (Enemy e)
        {
            actionTimer -= Time.deltaTime;

            // check limits destroying the drain and the state cleanup to the first frame.
            if (!check)
            {
                Destroy(drain.gameObject);
                e.DisableAllAdditiveStates();
                check = true;
                e.Anim.Play("ToBloodPool");
            }

            if (actionTimer <= 0)
            {
                workAction = null;
                e.Collider2D.enabled = false;
                e.DontDestroyChildOnDeath[0].SetActive(true);
                e.MachineInstance.ChangeState(ParthaxScriptedCast.Instance, e);
            }
        };
    }
}
