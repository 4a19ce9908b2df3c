/*
 * Moves and zooms an orthographic camera to keep every registered CameraFocus transform in view.
 * Other code adds and removes focuses. Each frame, Update picks a target position and zoom from
 * the tracked points and eases toward them. Which axes it centres on depends on the name of the
 * second loaded scene.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

[RequireComponent(typeof(Camera))]
public class TrackingCamera : MonoBehaviour
{
    [SerializeField]
    private float moveSpeed = 1f;

    [SerializeField]
    private float zoomSpeed = 1f;

    [SerializeField]
    private float zoomMin = 8f;

    [SerializeField]
    private float zoomMax = 20f;

    [SerializeField]
    private float zoomMargin = 1f;

    private List<Transform> transformsToTrack = new List<Transform>();

    private float oldAspect;

    /// <summary>
    /// It gives oldAspect its starting value; no code in this class reads oldAspect.
    /// </summary>
    private const float REFERENCE_ASPECT = 1.77828f;

    private Transform target;

    private float targetZoom;

    private Camera camera;

    private Vector2 targetPos;

    private float originZoomMax;
    private float originZoomMin;

    void Awake()
    {
        this.camera = this.GetComponent<Camera>();
        this.oldAspect = REFERENCE_ASPECT;
        this.originZoomMax = this.zoomMax;
        this.originZoomMin = this.zoomMin;
    }

    void Update()
    {
        bool isRewardScene = false;
        bool isLib = false;
        bool isShop = false;
        bool isSick = false;
        bool isTut = false;
        // Only the scene at index 1 is checked. Each flag is tested only when the earlier ones are
        // false, so at most one ends up true.
        if (SceneManager.sceneCount > 1)
        {            
            isRewardScene = SceneManager.GetSceneAt(1).name == "RewardRoom";
            if (!isRewardScene)
            {
                isLib = SceneManager.GetSceneAt(1).name == "Library";
                if (!isLib)
                {
                    isShop = SceneManager.GetSceneAt(1).name == "ShopRoom";
                    if (!isShop)
                    {
                        isSick = SceneManager.GetSceneAt(1).name == "SickFriend";
                        if (!isSick)
                        {
                            isTut = SceneManager.GetSceneAt(1).name == "TutScene";
                        }
                    }
                }
            }
        }

        // If only one object, go ahead and follow it.        
        if (this.transformsToTrack.Count == 1 && !isRewardScene && !isLib && !isShop && !isSick && !isTut)
        {
            // A single focus outside the special rooms snaps position and zoom at once and
            // returns, skipping the easing below. The same transform added twice counts as two, so
            // it takes the easing path instead.
            this.camera.orthographicSize = this.zoomMin;
            Vector3 playerPos = this.transformsToTrack[0].position;
            this.transform.position = new Vector3(playerPos.x, playerPos.y, this.transform.position.z);
            return;
        }
        else if (this.transformsToTrack.Count > 0)
        {
            float minX = this.transformsToTrack.Min(a => a.position.x);
            float minY = this.transformsToTrack.Min(a => a.position.y);
            float maxX = this.transformsToTrack.Max(a => a.position.x);
            float maxY = this.transformsToTrack.Max(a => a.position.y);

            // Fit zoom to screen aspect ratio.
            float aspect = (float)Screen.height / (float)Screen.width;
            // orthographicSize is half the visible height, so fitting a horizontal span takes the
            // span times height/width, over two. Example: at 1920x1080 the aspect is 0.5625. An X
            // span of 20 gives 5.625 plus margin 1, which is 6.625. A Y span of 10 gives 6. With
            // zoomMin 8 and zoomMax 20, the target zoom is 8.
            float heightZoom = ((maxX - minX) * aspect) / 2f + this.zoomMargin;
            float widthZoom = ((maxY - minY)) / 2f + this.zoomMargin;
            this.targetZoom = Mathf.Min(Mathf.Max(new float[] { this.zoomMin, heightZoom, widthZoom }), this.zoomMax);

            // Move to center of tracking points.
            if (isRewardScene)
            {
                // The reward room centres only on X with Y at zero. The other special rooms centre
                // only on Y with X at zero. Everywhere else, both axes are centred.
                targetPos = Vector2.Lerp(new Vector2(minX, 0), new Vector2(maxX, 0), 0.5f);
            }
            else if (isLib || isShop || isSick || isTut)
            {
                targetPos = Vector2.Lerp(new Vector2(0, minY), new Vector2(0, maxY), 0.5f);
            }
            else
            {
                this.targetPos = Vector2.Lerp(new Vector2(minX, minY), new Vector2(maxX, maxY), 0.5f);
            }
        }
        else
        {
            // With nothing tracked, targetPos keeps its last value, so the camera still eases
            // toward it while the zoom moves to this size.
            this.targetZoom = 6.8f;
        }

        // Within 0.18 units the position is left alone, so the camera stops short of the target
        // rather than creeping closer forever.
        if (Vector2.Distance(transform.position, targetPos) >= 0.18f)
        {
            this.transform.position = Vector3.Lerp(this.transform.position, new Vector3(targetPos.x, targetPos.y, this.transform.position.z), Time.deltaTime * this.moveSpeed);
        }

        // Lerping by deltaTime times speed covers a fraction of the remaining gap each frame, so
        // the zoom eases in rather than moving linearly.
        this.camera.orthographicSize = Mathf.Lerp(this.camera.orthographicSize, this.targetZoom, Time.deltaTime * this.zoomSpeed);
    }

    /// <summary>
    /// Moves a value with a positive remainder up to the next multiple of snap; a zero or negative
    /// remainder leaves it unchanged. Example: 7 with snap 5 has remainder 2, so 7 - (2 - 5) gives
    /// 10.
    /// </summary>
    private float SnapModulos(float value, float snap)
    {
        float mod = value % snap;

        if (mod > 0)
        {
            value -= (mod - snap);
        }

        return value;
    }

    /// <summary>
    /// Adds a focus point to focus on
    /// </summary>
    public void AddFocus(CameraFocus focus)
    {
        this.transformsToTrack.Add(focus.transform);
    }

    /// <summary>
    /// Removes a focus point
    /// </summary>
    public void RemoveFocus(CameraFocus focus)
    {
        // AddFocus does not check for duplicates, and Remove drops only the first match, so a
        // focus added twice needs two removals.
        if (this.transformsToTrack.Contains(focus.transform))
        {
            this.transformsToTrack.Remove(focus.transform);
        }
    }
}
