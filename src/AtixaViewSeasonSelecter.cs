/*
 * Sets up a season-themed scene on Awake from the season last chosen. It first resets to a neutral
 * look: the light off, the background hidden and the old material on every listed sprite. The
 * chosen season then sets its animator bool, swaps in the new material, colours and sizes the
 * light and shows its background. Spring has no case, so it keeps the neutral look.
 */
using System.Collections.Generic;
using UnityEngine;

public class AtixaViewSeasonSelecter : MonoBehaviour
{
    /// <summary>
    /// Indexed Winter 0, Summer 1, Fall 2, Blood 3, unlike seasonColors, which runs Summer 0, Fall
    /// 1, Winter 2, Blood 3.
    /// </summary>
    [SerializeField] private List<Sprite> backGrounds;
    [SerializeField] private SpriteRenderer backgroundSpriteRenderer;
    [SerializeField] private List<SpriteRenderer> spritesToChangeShader;
    [SerializeField] private Material newShader;
    [SerializeField] private Material oldShader;
    [SerializeField] private Color[] seasonColors;
    /// <summary>
    /// Optional; every use checks it for null.
    /// </summary>
    [SerializeField] private Light seasonLight;

    private void Awake()
    {
        Color SeasonColor = Color.white;
        // The object needs an Animator for any season that has a case; Spring never touches it.
        Animator animNpc = GetComponent<Animator>();

        if (seasonLight != null) seasonLight.enabled = false;

        // Both the list and the renderer must be set for the background to be used at all, and the
        // same test guards each later use.
        if (backGrounds != null && backgroundSpriteRenderer != null) backgroundSpriteRenderer.enabled = false;

        foreach (var item in spritesToChangeShader)
            item.material = oldShader;

        switch (SeasonManager.Instance.LastChosenSeason)
        {
            case Season.Summer:
                // Only one season bool is set per Awake and none are cleared, so this relies on
                // the animator's starting values.
                animNpc.SetBool("Summer", true);
                ColorUtility.TryParseHtmlString("#FFE3A2", out SeasonColor);
                foreach (var item in spritesToChangeShader)
                    item.material = newShader;
                if (seasonLight != null)
                {
                    seasonLight.color = seasonColors[0];
                    seasonLight.enabled = true;
                    // Summer and Winter use range 145; Fall and Blood use 60.
                    seasonLight.range = 145f;
                }

                if (backGrounds != null && backgroundSpriteRenderer != null)
                {
                    backgroundSpriteRenderer.enabled = true;
                    backgroundSpriteRenderer.sprite = backGrounds[1];
                }
                break;
            case Season.Fall:
                animNpc.SetBool("Fall", true);
                ColorUtility.TryParseHtmlString("#9997EA", out SeasonColor);
                foreach (var item in spritesToChangeShader)
                    item.material = newShader;
                if (seasonLight != null)
                {
                    seasonLight.color = seasonColors[1];
                    seasonLight.enabled = true;
                    seasonLight.range = 60f;
                }

                if (backGrounds != null && backgroundSpriteRenderer != null)
                {
                    backgroundSpriteRenderer.enabled = true;
                    backgroundSpriteRenderer.sprite = backGrounds[2];
                }
                break;
            case Season.Winter:
                animNpc.SetBool("Winter", true);
                ColorUtility.TryParseHtmlString("#78FFFF", out SeasonColor);
                foreach (var item in spritesToChangeShader)
                    item.material = newShader;
                if (seasonLight != null)
                {
                    seasonLight.color = seasonColors[2];
                    seasonLight.enabled = true;
                    seasonLight.range = 145f;
                }

                if (backGrounds != null && backgroundSpriteRenderer != null)
                {
                    backgroundSpriteRenderer.enabled = true;
                    backgroundSpriteRenderer.sprite = backGrounds[0];
                }
                break;
            case Season.Blood:
                animNpc.SetBool("Blood", true);
                ColorUtility.TryParseHtmlString("#AE2F31", out SeasonColor);
                foreach (var item in spritesToChangeShader)
                    item.material = newShader;
                if (seasonLight != null)
                {
                    seasonLight.color = seasonColors[3];
                    seasonLight.enabled = true;
                    seasonLight.range = 60f;
                }

                if (backGrounds != null && backgroundSpriteRenderer != null)
                {
                    backgroundSpriteRenderer.enabled = true;
                    backgroundSpriteRenderer.sprite = backGrounds[3];
                }
                break;
        }
    }
}
