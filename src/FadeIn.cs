/*
 * Fades one target, a SpriteRenderer, a UI Image or a UI Text, from transparent to opaque, then
 * disables itself or destroys its object and raises onFadeDone. OnEnable resets Alpha to zero, and
 * Update raises it by elapsed time divided by fadeInTime. A set Text is used first, otherwise the
 * Image if set, else the sprite. Setting UseFade to false skips the fade and forces full opacity
 * every frame.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class FadeIn : MonoBehaviour
{
    #region Variables


    [SerializeField]
    private SpriteRenderer targetSprite;

    [SerializeField]
    private Text targetNormalText;
    [SerializeField]
    private Image targetImage;
    [SerializeField]
    private float fadeInTime = 1.5f;

    [SerializeField]
    private bool goIsDestroyed;

    [SerializeField]
    private bool halfTransparent;

    [SerializeField]
    private UnityEvent onFadeDone;
    #endregion

    #region Properties

    public float Timer
    {
        set { fadeInTime = value; }
    }

    #endregion

    #region Unity Callbacks

    private void OnEnable()
    {
        Alpha = 0f;
        // Resetting here makes every re-enable restart the fade from fully transparent.
        if (targetImage == null && targetSprite != null && targetNormalText == null)
        {
            Color tempC = targetSprite.color;
            tempC.a = Alpha;
            targetSprite.color = tempC;
        }
        else if (targetImage != null && targetSprite == null && targetNormalText == null)
        {
            Color tempCol = targetImage.color;
            tempCol.a = Alpha;
            targetImage.color = tempCol;
        }
        else if (targetNormalText != null)
        {
            Color temp = targetNormalText.color;
            temp.a = Alpha;
            targetNormalText.color = temp;
        }
    }

    internal bool UseFade = true;

    internal float Alpha = 0;
    private void Update()
    {
        if (!UseFade)
        {
            // Without fading, the target is chosen by the same precedence as the fade below.
            if (targetImage == null && targetNormalText == null)
            {
                var col = targetSprite.color;
                col.a = 1f;
                targetSprite.color = col;
            }
            else
            {
                if (targetNormalText == null)
                {
                    var col = targetImage.color;
                    col.a = 1f;
                    targetImage.color = col;
                }
                else
                {
                    Color col = targetNormalText.color;
                    col.a = 1f;
                    targetNormalText.color = col;
                }
            }
        }

        else
        {
            if (targetImage == null && targetNormalText == null)
            {
                
                    if (Alpha < 1)
                    {
                        // The sprite path uses scaled time, so it pauses when Time.timeScale is
                        // zero. With a fadeInTime of 1.5 and a deltaTime of 1/60, Alpha grows
                        // about 0.011 per frame and reaches 1 after roughly 90 frames.
                        Alpha += Time.deltaTime / fadeInTime;

                        Color temp = targetSprite.color;
                        temp.a = Alpha;

                        targetSprite.color = temp;

                        if (Alpha >= 1)
                        {
                            if (!goIsDestroyed) this.enabled = false;
                            else Destroy(this.gameObject);
                        }
                    }
                
            }
            else if (targetNormalText == null)
            {
               
                    if (Alpha < 1f)
                    {
                        // The Image and Text paths use unscaled time, so they keep fading while
                        // the game is paused.
                        Alpha += Time.unscaledDeltaTime / fadeInTime;

                        Color temp = targetImage.color;
                        temp.a = Alpha;

                        targetImage.color = temp;
                                            
                        // With halfTransparent set, the image stops near half opacity, so Alpha
                        // never reaches 1 and onFadeDone is not raised.
                        if (halfTransparent && Alpha >= 0.5f) this.enabled = false;

                        if (Alpha >= 1 && !halfTransparent)
                        {
                            if (!goIsDestroyed) this.enabled = false;
                            else Destroy(this.gameObject);
                        }
                    }
                
            }
            else
            {
                    if (Alpha < 1f)
                    {
                        Alpha += Time.unscaledDeltaTime / fadeInTime;

                        Color temp = targetNormalText.color;
                        temp.a = Alpha;

                        targetNormalText.color = temp;                        

                        if (halfTransparent && Alpha >= 0.5f) this.enabled = false;

                        if (Alpha >= 1)
                        {
                            if (!goIsDestroyed) this.enabled = false;
                            else Destroy(this.gameObject);
                        }
                    }
            }
        }

        // This still runs on the completing frame after the component disables itself or queues
        // its object for destruction, because both take effect after the current Update.
        if (Alpha >= 1f && onFadeDone != null) onFadeDone.Invoke();
    }

    #endregion

    #region Class Functions

    /// <summary>
    /// This only changes fadeInTime, so a call during a fade alters the rate of the rest of the
    /// fade without resetting Alpha.
    /// </summary>
    public void SetTimer(float time)
    {
        Timer = time;
    }

    #endregion
}
