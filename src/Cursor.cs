/*
 * Tracks the in-game cursor for both mouse and gamepad play. With a mouse, Update copies the
 * pointer's world position and button states each frame. With a gamepad, Update steers a simulated
 * cursor object around the player and reads the position from that object. Outstanding lock tokens
 * mask every button property, and SetCursor swaps the hardware cursor texture for each style.
 * Cursor is a plain serializable class, not a component, so its owner must call Awake once and
 * Update every frame.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[System.Serializable]
public class Cursor
{
    /// <summary>
    /// Interactable colliders; AddInteractableCols and RemoveInteractableCols keep this list free
    /// of duplicates.
    /// </summary>
    List<BoxCollider2D> colliders = new List<BoxCollider2D>();
    /// <summary>
    /// Starts at -1 so the first SetCursor call with any non-negative style loads a texture; later
    /// calls with the same style do nothing.
    /// </summary>
    int activeTexIndex = -1;

    [SerializeField]
    internal ItemTextControl ItemTextPrefab;
    public Vector2 Position { get => position; }

    [SerializeField]
    List<CursorVariation> variations;
    [SerializeField] float distFromPlayer = 5;
    /// <summary>
    /// Each outstanding token from Lock keeps the cursor locked until that token raises OnUnlock.
    /// </summary>
    List<CursorLockToken> lockTokens = new List<CursorLockToken>();
    internal PoolableObject CursorProjSim, CursorStrikeTrapSim;
    Texture2D activeTex;
    Vector2 position;
    Scene currentScene;
    public bool CursorLocked => lockTokens.Count > 0;
    /// <summary>
    /// While locked, each button property reads false even when the button is physically down.
    /// </summary>
    public bool LeftButtonPressed => leftButtonPressed && !CursorLocked;
    public bool LeftButtonHeld => leftButtonHeld && !CursorLocked;
    public bool RightButtonPressed => rightButtonPressed && !CursorLocked;
    public bool RightButtonHeld => rightButtonHeld && !CursorLocked;
    public CursorCastRestriction CastRestriction { get; set; }

    bool leftButtonPressed, leftButtonHeld, rightButtonPressed, rightButtonHeld;
    bool inArena;

    public void Awake()
    {
        PlayerActions.Instance.ReadingControllerInput += InputChanged;
        SceneManager.activeSceneChanged += IsInArena;
    }

    /// <summary>
    /// Only the four named scenes change the flag; loading any other scene leaves inArena as it
    /// was.
    /// </summary>
    private void IsInArena(Scene arg0, Scene arg1)
    {
        if (arg1.name == "Arena")
        {
            inArena = true;
        }
        else if (arg1.name == "RewardRoom" || arg1.name == "MainMenu" || arg1.name == "Lobby")
        {
            inArena = false;
        }
    }

    private void InputChanged(bool obj)
    {
        // A true argument hides the system cursor; false destroys whichever simulated cursor
        // objects exist and shows the system cursor again.
        if (obj)
        {
            UnityEngine.Cursor.visible = false;
        }
        else
        {
            if (CursorStrikeTrapSim != null)
            {
                Object.Destroy(CursorStrikeTrapSim.gameObject);
            }
            if (CursorProjSim != null)
            {
                Object.Destroy(CursorProjSim.gameObject);
            }
            UnityEngine.Cursor.visible = true;
        }
    }

    public void RemoveInteractableCol(BoxCollider2D col)
    {
        if (colliders.Contains(col))
        {
            colliders.Remove(col);
        }
    }

    public void AddInteractableCols(BoxCollider2D col)
    {
        if (!colliders.Contains(col))
        {
            colliders.Add(col);
        }
    }

    public void Update()
    {
        // The button fields are refreshed only on this path, so during gamepad input they keep
        // their last mouse values.
        if (!PlayerActions.Instance.InputCameFromGamePad)
        {
            UnityEngine.Cursor.visible = true;
            // Converts the pointer's screen pixels into a world point through the managed camera.
            position = UnitySingleton<CameraManager>.Instance.Cam.ScreenToWorldPoint(Input.mousePosition);
            leftButtonPressed = Input.GetMouseButtonDown(0);
            leftButtonHeld = Input.GetMouseButton(0);
            rightButtonPressed = Input.GetMouseButtonDown(1);
            rightButtonHeld = Input.GetMouseButton(1);
        }
        else
        {
            UnityEngine.Cursor.visible = false;
        }
        if (CursorStrikeTrapSim != null && CursorStrikeTrapSim.gameObject.activeSelf)
        {
            // Outside the arena, an immobile player freezes the simulated cursor, and position is
            // not refreshed this frame.
            if (!inArena && GameManager.Player.ImmobileTimer > 0)
            {
                return;
            }
            CursorStrikeTrapSim.MyBody.velocity = PlayerActions.Instance.Aim.Value * 30;
            float dist = Vector2.Distance(CursorStrikeTrapSim.transform.position, GameManager.Player.transform.position);
            // Keeps the cursor on a leash: at 8 units away with distFromPlayer 5, the offset is
            // scaled by 5/8, which puts it 5 units from the player on the same line.
            if (dist >= distFromPlayer)
            {
                var boundDist = CursorStrikeTrapSim.transform.position - GameManager.Player.transform.position;
                boundDist *= distFromPlayer / dist;
                CursorStrikeTrapSim.transform.position = GameManager.Player.transform.position + boundDist;
            }
            if (inArena)
            {
                // In the arena, the cursor is also clamped to the camera view, where viewport
                // coordinates run from 0 to 1 on each axis.
                var vpPosition = UnitySingleton<CameraManager>.Instance.Cam.WorldToViewportPoint(CursorStrikeTrapSim.transform.position);
                vpPosition.x = Mathf.Clamp01(vpPosition.x);
                vpPosition.y = Mathf.Clamp01(vpPosition.y);
                CursorStrikeTrapSim.transform.position = UnitySingleton<CameraManager>.Instance.Cam.ViewportToWorldPoint(vpPosition);
            }
            if (PlayerActions.Instance.InputDown(ControlActions.RightStickButton, PlayerActions.Instance.CurrentPriority, true, 0.01f))
            {
                // The right stick button snaps the simulated cursor back onto the player.
                CursorStrikeTrapSim.transform.position = GameManager.Player.transform.position;
            }
            position = CursorStrikeTrapSim.transform.position;
        }
    }

    public CursorLockToken Lock()
    {
        var token = new CursorLockToken();
        lockTokens.Add(token);
        token.OnUnlock += (sender, e) =>
        {
            // The lambda captures this token, so each unlock removes only its own entry.
            lockTokens.Remove(token);
        };
        return token;
    }

    public void SetCursor(CursorStyle style)
    {
        if (activeTexIndex != (int)style)
        {
            activeTex = variations.FirstOrDefault(a => a.TargetStyle == style).Texture;
            activeTexIndex = (int)style;
            UnityEngine.Cursor.SetCursor(activeTex, Vector2.zero, CursorMode.Auto);
        }
    }
}
