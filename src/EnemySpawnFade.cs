/*
 * Fades a pooled sprite effect out and returns it to the pool, after first fitting its animator
 * and position to the enemy passed to Init. Update works only while alpha is above zero. On the
 * first such frame that has a user, it picks settings by the user's TargetMachine; then, every
 * frame, it lowers alpha, writes it into targetSprite's color and despawns at zero. OnSpawned
 * clears the one-time setup flag and, when an animator with a controller is present, restores full
 * alpha and re-enables the animator and this component; OnDespawned detaches the object from its
 * parent.
 */
using UnityEngine;

public class EnemySpawnFade : MonoBehaviour, IPoolableUnityObject {
    [SerializeField] private SpriteRenderer targetSprite;

    /// <summary>
    /// Fade duration in seconds. Alpha falls by deltaTime / time per frame, so with 1 and frames of
    /// about 0.0167 s the fade lasts about 60 frames; Timer overwrites this value.
    /// </summary>
    [SerializeField] private float time = 1f;

    private float alpha = 1f;

    private int prefabID;

    private Animator anim;
    private bool sceneBound;

    public float Timer { set { time = value; } }

    public GameObject GameObject { get { return gameObject; } }

    public int PrefabID { get { return this.prefabID; } set { this.prefabID = value; } }

    public bool SceneBound { get { return this.sceneBound; } set { this.sceneBound = value; } }

    /// <summary>
    /// Stays null until Init; the per-enemy setup waits for it, while the fade runs with or without
    /// it.
    /// </summary>
    private Enemy user = null;

    public void Init(Enemy user) {
        this.user = user;
    }

    private void Awake () {
        // GetComponent searches this GameObject, so anim.transform is this object's own transform
        // and the offsets below move the whole effect relative to its parent.
        anim = GetComponent<Animator>();
    }

    /// <summary>
    /// Set on the first frame that has a user so the switch runs once per spawn; OnSpawned clears
    /// it for the next use.
    /// </summary>
    private bool playingRightAnim = false;

    private void Update () {
        if(alpha > 0) {
            if(user != null) {
                if(playingRightAnim == false) {
                    playingRightAnim = true;
                    // Each case sets the animator's Bigger flag and a fixed local offset; many
                    // share Bigger true with offset (0, -1), such as EarthGolem, Terrarian and
                    // Neve.
                    switch(user.TargetMachine) {
                        case MachineMarker.EarthGolem:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.FlameServant2:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0f, -0.3f);
                            break;
                        case MachineMarker.Gullinbursti:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -0.4f);
                            break;
                        case MachineMarker.FireImp:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector3(0f, 0f);
                            break;
                        case MachineMarker.EarthImp:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector3(0f, 0f);
                            break;
                        case MachineMarker.Terrarian:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.Ashbel:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0.9f, -1f);
                            // Ashbel, Elymas and Parthax are the only cases that also raise the
                            // enemy's health bar yOffset, here to 2.5.
                            user.EnemyHealthbar.yOffset = 2.5f;
                            break;
                        case MachineMarker.EarthSlime:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0f, 0.02f);
                            break;
                        case MachineMarker.FafnirianDragon:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -0.7f);
                            break;
                        case MachineMarker.Venus:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0f, -0.7f);
                            break;
                        case MachineMarker.Surtr:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0.02f, -1.29f);
                            break;
                        case MachineMarker.Bluecap:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.Catoblepas:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(-0.5f, -1f);
                            break;
                        case MachineMarker.CoilEel:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -2.34f);
                            break;
                        case MachineMarker.CoralTrickster:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.YoungHafgufa:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.WildHunt:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.RedMistRaven:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.PolarChameleon:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(-0.4f, -1f);
                            break;
                        case MachineMarker.Graven:
                            anim.SetBool("Bigger", false);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.Medusozoa:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        case MachineMarker.Jotunn:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1.2f);
                            break;
                        case MachineMarker.GhoulTree:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -2.39f);
                            break;
                        case MachineMarker.Elymas:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -0.1f);
                            user.EnemyHealthbar.yOffset = 2.5f;
                            break;
                        case MachineMarker.Parthax:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            user.EnemyHealthbar.yOffset = 2.5f;
                            break;
                        case MachineMarker.Neve:
                            anim.SetBool("Bigger", true);
                            anim.transform.localPosition = new Vector2(0f, -1f);
                            break;
                        // Unlisted markers keep the animator's current Bigger value and the
                        // object's current local position.
                        default:
                            break;
                    }
                }
            }

            // A time of 0 with a nonzero deltaTime makes this step infinite, so alpha drops below
            // zero and the effect despawns on its first frame.
            alpha -= Time.deltaTime / time;

            // Color is a struct, so the alpha is changed on a copy and the whole color is assigned
            // back.
            Color t = targetSprite.color;
            t.a = alpha;
            targetSprite.color = t;

            // Once despawned, alpha stays at or below zero, so Update does nothing until OnSpawned
            // resets it.
            if(alpha <= 0) {
                UnityObjectPool.Despawn(this);
            }
        }
    }

    public void OnSpawned() {
        playingRightAnim = false;
        // Without an animator that has a controller, alpha is not restored, so a reused instance
        // that already faded out stays idle.
        if(anim != null) {
            if(anim.runtimeAnimatorController != null) {
                alpha = 1;
                anim.enabled = true;
                enabled = true;
            }
        }
    }

    public void OnDespawned() {
        // Clearing the parent means the pooled object no longer follows its former parent.
        transform.SetParent(null);
    }
}
