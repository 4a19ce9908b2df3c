/*
 * Fades one target from opaque to transparent. Depending on its flags, it then destroys the
 * object, hides it through an IDisable found on itself or on prefabDisabler, or just disables this
 * component. OnEnable restores full alpha, so re-enabled or pooled instances replay the fade, and
 * the pool callbacks do no reset work. With no target at all, time acts as a plain countdown
 * before the same disable or destroy.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FadeOut : MonoBehaviour, IPoolableUnityObject
{
    #region Variables

    [SerializeField]
    private SpriteRenderer targetSprite;

    [SerializeField]
    private Image targetImage;

    [SerializeField]
    internal bool disableGameObject;

    [SerializeField]
    private float time = 0.1f;

    [SerializeField]
    private Text targetNormalText;

    [SerializeField]
    internal bool destroy;

    [SerializeField]
    private GameObject prefabDisabler;

    [SerializeField]
    private UnityEvent onFadeDone;
    #endregion

    #region Properties

    public float Timer
    {
        get { return time; }
        set { time = value; }
    }

    public GameObject GameObject
    {
        get { return this.gameObject; }
    }

    public int PrefabID { get; set; }

    public bool SceneBound { get; set; }

    #endregion

    #region Interfaces

    public void OnDespawned()
    {
    }

    public void OnSpawned()
    {
    }

    #endregion

    #region Unity Callbacks

    private void Awake()
    {
        disableInstance = GetComponent<IDisable>();
        // The component's own IDisable takes precedence, and prefabDisabler is consulted only when
        // this object has none.
        if (prefabDisabler != null && disableInstance == null) disableInstance = prefabDisabler.GetComponent<IDisable>();
    }

    private void OnEnable()
    {
        alpha = 1f;
       
        if (targetImage == null && targetSprite != null && targetNormalText == null)
        {

            // The sprite's object is reactivated because the sprite path deactivates it when a
            // fade ends with disableGameObject set.
            targetSprite.gameObject.SetActive(true);

            Color tempC = targetSprite.color;
            tempC.a = alpha;
            targetSprite.color = tempC;
        }
        else if (targetImage != null && targetSprite == null && targetNormalText == null)
        {

            Color tempCol = targetImage.color;
            tempCol.a = alpha;
            targetImage.color = tempCol;
        }
        else if (targetNormalText != null)
        {
            Color temp = targetNormalText.color;
            temp.a = alpha;
            targetNormalText.color = temp;
        }
    }

    private IDisable disableInstance;

    private float alpha = 1;
    private void Update()
    {
        if (targetImage != null && targetNormalText == null && targetSprite == null)
        {
                // The Image path disables this component at zero, so a non-destroyed image
                // fades and stays.
                if (alpha > 0f)
                {
                    alpha -= Time.deltaTime / time;

                    Color temp = targetImage.color;
                    temp.a = alpha;

                    targetImage.color = temp;

                    if (alpha <= 0f && destroy) Destroy(this.gameObject);
                    if (alpha <= 0f && destroy == false) this.enabled = false;
                }
        }
        else if (targetNormalText == null && targetSprite != null)
        {
                if (alpha > 0f)
                {
                    // With a time of 0.1 and a deltaTime of 1/60, alpha drops about 0.167 per
                    // frame and reaches zero on the sixth frame, using scaled time.
                    alpha -= Time.deltaTime / time;

                    Color temp = targetSprite.color;
                    temp.a = alpha;

                    targetSprite.color = temp;

                    if (alpha <= 0f && destroy) Destroy(this.gameObject);

                    if (alpha <= 0f && disableGameObject) {
                        // This path calls Disable and also deactivates the sprite's own object.
                        // The component itself stays enabled in this case.
                        if (disableInstance != null) { disableInstance.Disable(); targetSprite.gameObject.SetActive(false); }
                        else { targetSprite.gameObject.SetActive(false); }
                    }

                    if (alpha <= 0f && destroy == false && disableGameObject == false) this.enabled = false;
                }
        }
        else if (targetNormalText != null)
        {
            if (alpha > 0f)
            {
                // Text uses unscaled time, so it keeps fading while the game is paused.
                alpha -= Time.unscaledDeltaTime / time;

                Color temp = targetNormalText.color;
                temp.a = alpha;

                targetNormalText.color = temp;

                if (alpha <= 0f && destroy) Destroy(this.gameObject);
                if (alpha <= 0f && disableGameObject)
                {
                    if (disableInstance != null) disableInstance.Disable();
                    else this.gameObject.SetActive(false);
                }
                if (alpha <= 0f && destroy == false && disableGameObject == false) this.enabled = false;
            }
        }
        else
        {
            // Here the time field itself counts down, so the configured duration is used up.
            // disableGameObject is checked before destroy and wins when both are set.
            time -= Time.deltaTime;

            if (time <= 0f && disableGameObject)
            {
                if (disableInstance != null) disableInstance.Disable();
                else this.gameObject.SetActive(false);
            }
            else if (time <= 0f && destroy) Destroy(this.gameObject);
        }

        // This is raised on every Update in which alpha is at or below zero, so it fires on the
        // finishing frame and on each later frame this component still runs. The no-target
        // countdown never lowers alpha, so it never raises this.
        if (alpha <= 0f && onFadeDone != null) onFadeDone.Invoke();
    }
   

    #endregion

    #region Class Functions

    /// <summary>
    /// This changes the duration used from the next frame on, without resetting alpha.
    /// </summary>
    public void SetTimer(float time)
    {
        Timer = time;
    }

    #endregion
}
