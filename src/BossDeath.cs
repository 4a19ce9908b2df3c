/*
 * Runs a boss's defeat in two phases. Enter clears active and enemy spells, removes the boss from
 * the arena roster, unlocks the boss's achievement, plays the kneel animation and subscribes OnHit
 * to the damage event. The next hit sets hit, records the good-or-evil choice when the check for
 * User returns false, and starts the inherited EnemyDeath sequence. Execute only runs that
 * sequence once the hit has set the flag. User holds the marker of the boss that entered last.
 */
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "BossDeath", menuName = "States/BossDeath", order = 1)]
public class BossDeath : EnemyDeath {

    #region Variables
    public static BossDeath Instance { get; private set; }
    [SerializeField] EnemySpawnFade enemySpawnPrefab;
    bool hit;
    public MachineMarker User;
    #endregion

    #region State Methods
    public override void Enter(Enemy user)
    {
        // Iterates a copy, so the loop is not disturbed if despawning changes ActiveSpells.
        foreach (SpellObject spell in GameManager.Instance.ActiveSpells.ToArray())
        {
            UnityObjectPool.Despawn(spell);
        }

        for (int i = 0; i < GameManager.Instance.EnemySpells.Count; i++)
        {
            // Null or destroyed entries are skipped.
            if (GameManager.Instance.EnemySpells[i] != null && GameManager.Instance.EnemySpells[i].gameObject != null)
            {
                UnityObjectPool.Despawn(GameManager.Instance.EnemySpells[i]);
            }
        }

        User = user.TargetMachine;
        GameManager.Instance.RemoveEnemy(user);

        
        // The morale scale is shown only while the choice check for this boss returns false.
        if (!Functions.Instance.CheckIfGoodOrEvilChoice(User.ToString()))
        {
            GameManager.Player.PlayerUI.MoraleScale.enabled = true;
        }
        

        switch (user.TargetMachine)
        {
            case MachineMarker.Ashbel:
                SteamAchievements.Instance.UnlockSteamAchievement("ACH_Setting");
                break;
            case MachineMarker.Elymas:
                SteamAchievements.Instance.UnlockSteamAchievement("ACH_Endurer");
                break;
            case MachineMarker.Parthax:
                SteamAchievements.Instance.UnlockSteamAchievement("ACH_Ascended");
                break;
            case MachineMarker.Neve:
                SteamAchievements.Instance.UnlockSteamAchievement("ACH_Bone");
                break;
            case MachineMarker.Terrarian:
                // Terrarian's capsule collider gets back the size and offset saved by
                // TerrarianHulk, and the circle collider is removed.
                CapsuleCollider2D groundEnemy = user.Collider2D as CapsuleCollider2D;
                Destroy(user.GetComponent<CircleCollider2D>());

                groundEnemy.size = TerrarianHulk.Instance.OldSizeAndOffsets[0];
                groundEnemy.offset = TerrarianHulk.Instance.OldSizeAndOffsets[1];
                SteamAchievements.Instance.UnlockSteamAchievement("ACH_Ground");
                break;
        }
        hit = false;
        user.DisableAllAdditiveStates();

        user.Anim.Play("Kneel");
        if (user.TargetMachine == MachineMarker.Neve)
        {
            user.SpriteRenderer.flipX = !user.SpriteRenderer.flipX;
        }
        user.Health.Heal(1);

        // From here on, every hit on the kneeling boss goes through OnHit.
        user.OnDamageTaken += OnHit;

        // A death callback registered for this enemy runs once and is then removed.
        if (onDeathEnter.ContainsKey(user) && onDeathEnter[user] != null)
        {
            onDeathEnter[user](user);
            onDeathEnter.Remove(user);
        }

        if (user.TargetMachine == MachineMarker.Terrarian)
        {
            user.GetComponent<TerrarianChargeCollision>().DoStun = false;
        }

        user.AIPath.canMove = false;
        user.AIPath.canSearch = false;
    }

    /// <summary>
    /// Records the choice as true for the hit boss's marker, then hands the enemy to the base death
    /// Enter.
    /// </summary>
    void OnHit(object sender, CustomEventArgs e)
    {
        e.TargetSender.Anim.SetTrigger("Death");
        hit = true;

        if (!Functions.Instance.CheckIfGoodOrEvilChoice(User.ToString()))
        {
            GameManager.Player.PlayerUI.MoraleScale.GetComponent<Animator>().SetTrigger("Blood");
            GameManager.Player.PlayerUI.MoraleScale.enabled = false;
            GameManager.Player.PlayerUI.MoraleScaleOut.enabled = true;
            Functions.Instance.GoodOrEvilChoice(true, e.TargetSender.TargetMachine.ToString());
        }

        base.Enter(e.TargetSender);
    }

    public override void Execute(Enemy user)
    {
        // Pausing is blocked on every frame this state runs, even before the finishing hit.
        GameManager.Instance.CanPause = false;
        if (hit)
        {
            base.Execute(user);
        }
    }
    #endregion

    #region StateGeneric Methods
    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }
    #endregion
}
