/*
 * Drives a story NPC that, after its dialogue, moves toward a target and on arrival fades, plays a
 * sound, swaps material or animates, or teleports away. When a spawn-later NPC is linked, this
 * object starts hidden and is shown, together with that NPC, when the active scene changes to
 * Lobby or RewardRoom. EnableMovement picks one of three modes (AIPath, NPCMover, or only a fade)
 * and hooks Destroy to the arrival event, so Destroy repeats the same mode checks to choose its
 * effect.
 */
using DarkTonic.MasterAudio;
using Pathfinding;
using UnityEngine;
using UnityEngine.SceneManagement;

public class NPCStoryScript : MonoBehaviour
{
    [SerializeField]
    private string actionSound;
    [SerializeField]
    private Animator forTargetAnimation;
    [SerializeField]
    private FadeOut myFadeout;
    [SerializeField]
    private GameObject go; //npc that will spawn later
    [SerializeField] private NPCStoryScript secondObjectToMove; //2. npc to move
    [SerializeField]
    private Material newMaterial;
    [SerializeField]
    private NPCMover _moveToTarget;

    private AIPath path;

    /// <summary>
    /// With a later NPC assigned, this object stays inactive until EnableAStartSystem sees one of
    /// the two scenes.
    /// </summary>
    private void Awake()
    {
        if (go != null)
        {
            gameObject.SetActive(false);
        }

        // The handler unsubscribes itself only at the moment it activates the objects.
        SceneManager.activeSceneChanged += EnableAStartSystem;
    }

    void EnableAStartSystem(Scene current, Scene next)
    {
        if (go != null)
        {
            if (next.name == "Lobby")
            {
                go.SetActive(true);
                gameObject.SetActive(true);
                SceneManager.activeSceneChanged -= EnableAStartSystem;
            }

            if (next.name == "RewardRoom")
            {
                go.SetActive(true);
                gameObject.SetActive(true);
                SceneManager.activeSceneChanged -= EnableAStartSystem;
            }
        }
    }

    /// <summary>
    /// Arrival callback for both movement modes. With AIPath, it unhooks itself first so later
    /// arrivals don't repeat the effects; without a fade, it plays Teleport and destroys the object
    /// after one second. With an NPCMover, the object is kept and only the fade effects run. With
    /// neither mode, the object is destroyed at once.
    /// </summary>
    public void Destroy()
    {
        if (path != null)
        {
            path.OnReachedTarget -= Destroy;
            if (myFadeout != null)
            {

                myFadeout.enabled = true;
                // An empty sound name skips playback.
                if (actionSound != string.Empty)
                {
                    MasterAudio.PlaySound(actionSound);
                }
                if (newMaterial != null)
                {
                    GetComponent<SpriteRenderer>().material = newMaterial;

                }

                if (forTargetAnimation != null)
                {
                    forTargetAnimation.Play("NpcOpen");
                }
            }
            else
            {
                forTargetAnimation.Play("Teleport");
                Destroy(gameObject, 1);
            }
        }
        else if (_moveToTarget != null)
        {
            if (myFadeout != null)
            {

                myFadeout.enabled = true;
                if (actionSound != string.Empty)
                {
                    MasterAudio.PlaySound(actionSound);
                }
                if (newMaterial != null)
                {
                    GetComponent<SpriteRenderer>().material = newMaterial;

                }

                if (forTargetAnimation != null)
                {
                    forTargetAnimation.Play("NpcOpen");
                }
            }
        }
        else
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// Starts the second NPC first, so one dialogue moves both. Assigning FreezeRotation replaces
    /// all earlier constraints, which frees the position axes.
    /// </summary>
    public void EnableMovement()
    {
        if (secondObjectToMove != null)
        {
            secondObjectToMove.EnableMovement();
        }
        GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
        path = GetComponent<AIPath>();
        if (path != null)
        {
            path.canSearch = true;
            path.canMove = true;
            path.OnReachedTarget += Destroy;
        }
        else if (_moveToTarget != null)
        {
            _moveToTarget.OnTargetReached += Destroy;
            _moveToTarget.enabled = true;
        }
        else if (myFadeout != null)
        {
            myFadeout.enabled = true;
        }

        // Removing the dialogue component keeps the NPC from being talked to again once it moves.
        Destroy(GetComponent<InteractDialogue>());

        // Reads the second loaded scene, so at least two scenes must be loaded. In the Lobby it
        // records this object's name under the table name "tblLobby".
        if (SceneManager.GetSceneAt(1).name == "Lobby")
        {
            Functions.Instance.UpdateItem("tbl" + SceneManager.GetSceneAt(1).name, this.gameObject.name);
        }
    }

    private void OnDestroy()
    {
    }

    public void SaveOnDialogueDone()
    {
        RSingletonSO<SaveManager>.Instance.StartSave();
    }
}
