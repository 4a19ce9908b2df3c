/*
 * Terrarian's talk state, built on BossTalk. Enter plays the transformation animation on the
 * second-to-last speech face and reverses it once past the last. The public methods are speech
 * actions: two queue a short teleport-jump that moves the boss and starts the scripted cast, and
 * one reshapes the colliders and switches straight into the hulk form with self-heal.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "TerrarianTalk", menuName = "States/TerrarianTalk", order = 1)]
public class TerrarianTalk : BossTalk
{
    public static TerrarianTalk Instance { get; private set; }

    public override State SetStateInstance()
    {
        Instance = this;
        return Instance;
    }

    public override void Enter(Enemy user)
    {
        base.Enter(user);
        // Index Count-1 is the last face, where the transformation starts. Index Count is reached
        // only after the speech is finished and triggers the reverse transformation.
        if (elementAt == facesForSpeech.Count - 1)
        {
            if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Crowd_Applause")) DarkTonic.MasterAudio.MasterAudio.PlaySound("Crowd_Applause");
            user.Anim.Play("Transformation");
        }
        else if (elementAt == facesForSpeech.Count)
        {
            user.Anim.Play("DeTransform");
            user.EnemyHealthbar.yOffset = 1.4f;
            // Removes the trigger circle added in TerrarianTransformed and sets the capsule back
            // to fixed human-sized values.
            Object.Destroy(user.GetComponent<CircleCollider2D>());
            var capsule = user.GetComponent<CapsuleCollider2D>();
            capsule.offset = new Vector2(0.2519549f, -0.4598172f);
            capsule.size = new Vector2(0.8811362f, 2.602978f);
        }
    }

    public void TerrarianGoToBalcony()
    {
        GameManager.Instance.BossIsTalking = false;
        actionTimer = 0.6f;
        // The delegate runs once per invocation of workAction. It replays the jump animation and
        // counts down 0.6 seconds before acting.
        workAction += delegate (Enemy e) 
        { 
            e.Anim.Play("TerrarianTeleportJump");
            actionTimer -= Time.deltaTime;
            if (actionTimer <= 0f)
            {
                // Clearing workAction inside the delegate drops the whole chain, so the move and
                // state change happen only once.
                workAction = null;
                e.transform.position = new Vector2(4.1f, 21.57f);
                // The previous sorting layer is saved first, so it can be restored after the boss
                // is drawn over everything on the balcony.
                OldSortingLayer = e.SpriteRenderer.sortingLayerName;
                e.SpriteRenderer.sortingLayerName = overEverything;
                if (e.ProjectilePrerequisite != null)
                {
                    // Projectile casting is switched off before the scripted cast begins.
                    e.ProjectilePrerequisite.SetAchievedPrerequisite(false);
                }
                e.MachineInstance.ChangeState<ScriptedBossCast>(e);
            }
        };
    }

    public void TerrarianTrapCast()
    {
        actionTimer = 0.6f;
        GameManager.Instance.BossIsTalking = false;
        workAction += delegate (Enemy e) 
        { 
            e.Anim.Play("TerrarianTeleportJump");
            actionTimer -= Time.deltaTime;
            if (actionTimer <= 0f)
            {
                workAction = null;
                // Moves the boss to the origin, then starts the scripted cast on the speaker
                // rather than on the delegate's argument.
                e.transform.position = Vector2.zero;
                speaker.MachineInstance.ChangeState<ScriptedBossCast>(speaker);
            }
        };
    }

    public void TerrarianTransformed()
    {
        GameManager.Instance.BossIsTalking = false;
        // The cast throws InvalidCastException if the speaker's collider is not a capsule.
        var col = (CapsuleCollider2D)speaker.Collider2D;
        var c = speaker.gameObject.AddComponent<CircleCollider2D>();
        // The capsule's size and offset are saved on the hulk state before being overwritten.
        TerrarianHulk.Instance.OldSizeAndOffsets = new Vector2[2];
        TerrarianHulk.Instance.OldSizeAndOffsets[0] = col.size;
        TerrarianHulk.Instance.OldSizeAndOffsets[1] = col.offset;
        col.size = new Vector2(2.9f, 4f);
        col.offset = new Vector2(0.06f, -1.2f);
        // The added circle is a trigger 1.8 up with radius 1, so it detects overlaps without
        // blocking movement.
        c.isTrigger = true;
        c.offset = new Vector2(0f, 1.8f);
        c.radius = 1f;
        // Additive states are cleared before the self-heal is activated, so the heal is not
        // cleared with them.
        speaker.DisableAllAdditiveStates();
        speaker.EnemyHealthbar.yOffset = 3.2f;
        speaker.MachineInstance.ChangeState(TerrarianHulk.Instance, speaker);
        speaker.MachineInstance.ActivateAdditiveState(speaker, TerrarianSelfHeal.Instance);
    }
}
