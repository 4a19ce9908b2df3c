/*
 * Fades the screen by drawing a full-screen texture with animated alpha, and survives scene loads.
 * Fade-in starts opaque and falls to zero. Fade-out rises to opaque, raises TransitionDone, then
 * reverses and fades back. The object destroys itself once alpha reaches zero.
 */
using System;
using UnityEngine;

public class Transition : MonoBehaviour
{
    [SerializeField]
    int drawDepth = -1000;

    [SerializeField]
    Texture2D texture;

    float transitionTime;

    float alpha;

    float transitionSpeed;

    public event EventHandler TransitionDone;

    public void Init(bool isFadeIn, float transitionTime)
    {
        this.transitionTime = transitionTime;
        // Speed is alpha per second, so a transitionTime of 0.5 gives -2 for fade-in and +2 for
        // fade-out.
        transitionSpeed = (isFadeIn ? -1 : 1) / transitionTime;
        alpha = isFadeIn ? 1 : 0;
    }

    private void Start()
    {
        Transition.DontDestroyOnLoad(gameObject);
    }

    private void Update()
    {
        // Unscaled time keeps the fade running while timeScale is zero.
        alpha += transitionSpeed * Time.unscaledDeltaTime;
        alpha = Mathf.Clamp01(alpha);

        // TransitionDone is raised on the frame alpha reaches 1; the reversed speed moves alpha
        // off 1 on the next frame.
        if (alpha == 1)
        {
            transitionSpeed = -1 / transitionTime;

            if (TransitionDone != null)
            {
                TransitionDone(this, EventArgs.Empty);
            }
        }

        // If Init was never called, speed and alpha stay 0, so the object destroys itself on its
        // first Update.
        if (alpha == 0)
        {
            Destroy(gameObject);
        }
    }

    private void OnGUI()
    {
        GUI.color = new Color(GUI.color.r, GUI.color.g, GUI.color.b, alpha);
        GUI.depth = drawDepth;
        GUI.DrawTexture(new Rect(0, 0, Screen.width, Screen.height), texture);
    }
}
