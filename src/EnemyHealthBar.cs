/*
 * Keeps a screen-space health bar above a world target and eases its width toward the target's
 * health fraction. Init places the bar and picks a vertical offset for the target's kind. For an
 * ally it adds a timer bar and turns fading off; for anything else it starts invisible. Each
 * Update follows the target, destroys the bar once the target is gone, and deactivates it while
 * the target is inactive. Show makes the bar opaque and arms a delay, after which FadeOut lowers
 * both alphas to zero; Hide and ResetHealthbar blank it at once.
 */
using UnityEngine;

public class EnemyHealthBar : MonoBehaviour
{
    [SerializeField]
    internal float yOffset = 1.5f;
    [SerializeField]
    private float fadingDelayTime = 2.5f;

    /// <summary>
    /// Init clears this for allies, so their bars never fade.
    /// </summary>
    private bool doFade = true;
    /// <summary>
    /// Seconds to fade from alpha 1 to 0. Each frame alpha drops by deltaTime / fadeTime, so 0.8
    /// gives about 48 frames at 60 fps.
    /// </summary>
    private float fadeTime = 0.8f;

    [SerializeField]
    private RectTransform healthBar;
    [SerializeField]
    private CanvasGroup foregroundImage;
    [SerializeField]
    private AllyTimerBar allyTimerPrefab;

    private Health target;
    private Enemy enemy;
    /// <summary>
    /// Width at full health, read from the layout once in Awake.
    /// </summary>
    private float fullBarWidth;
    /// <summary>
    /// Width currently drawn, eased toward the health-based width instead of jumping to it.
    /// </summary>
    private float currentBarWidth;
    /// <summary>
    /// Counts down from fadingDelayTime after Show. It starts at zero, so fading is allowed at
    /// once.
    /// </summary>
    private float fadingDelayTimer;

    /// <summary>
    /// CanvasGroup on the healthBar object itself, fetched in Awake, so healthBar must carry one.
    /// </summary>
    private CanvasGroup backGroundImage;

    private void Awake()
    {
        backGroundImage = healthBar.GetComponent<CanvasGroup>();

        // Read before any Update shrinks sizeDelta, so it holds the authored full width.
        fullBarWidth = healthBar.sizeDelta.x;
        currentBarWidth = fullBarWidth;
    }

    public void Init(Health target, Ally ally = null, Enemy enemy = null)
    {
        this.target = target;
        this.enemy = enemy;
        // This placement uses Camera.main and a fixed 48-pixel lift and only covers the first
        // frame. Update then repositions the bar with the CameraManager camera and yOffset.
        Vector2 screenPos = Camera.main.WorldToScreenPoint(target.transform.position);
        transform.position = screenPos + new Vector2(0, 48);
        if (enemy != null)
        {
            // Each case sets how far above the target's pivot the bar sits. A kind that matches no
            // case keeps the current yOffset.
            switch (enemy.TargetMachine)
            {
                case MachineMarker.EarthSlime:
                    yOffset = 1f;
                    break;
                case MachineMarker.EarthImp:
                    yOffset = 1.8f;
                    break;
                case MachineMarker.Venus:
                    yOffset = 1.5f;
                    break;
                case MachineMarker.Terrarian:
                    yOffset = 1.3f;
                    break;
                case MachineMarker.FafnirianDragon:
                    yOffset = 2f;
                    break;
                case MachineMarker.FlameServant2:
                    yOffset = 1.5f;
                    break;
                case MachineMarker.EarthGolem:
                    yOffset = 2.2f;
                    break;
                case MachineMarker.Gullinbursti:
                    yOffset = 1.5f;
                    break;
                case MachineMarker.Surtr:
                    yOffset = 2.2f;
                    break;
                case MachineMarker.Ashbel:
                    yOffset = 1.4f;
                    break;
                case MachineMarker.CoilEel:

                    yOffset = 2.2f;
                    break;
                case MachineMarker.CoralTrickster:
                    yOffset = 2.8f;
                    break;
                case MachineMarker.Medusozoa:
                    yOffset = 2.4f;
                    break;
                case MachineMarker.YoungHafgufa:
                    yOffset = 2.3f;
                    break;
                case MachineMarker.Elymas:
                    yOffset = 2.3f;
                    break;
                case MachineMarker.Bluecap:
                    yOffset = 2f;
                    break;
                case MachineMarker.Catoblepas:
                    yOffset = 2.2f;
                    break;
                case MachineMarker.Jotunn:
                    yOffset = 2.7f;
                    break;
                case MachineMarker.Parthax:
                    yOffset = 2.3f;
                    break;
                case MachineMarker.PolarChameleon:
                    yOffset = 1.7f;
                    break;
                case MachineMarker.Neve:
                    yOffset = 2.3f;
                    break;
                case MachineMarker.GhoulTree:
                    yOffset = 4.2f;
                    break;
                case MachineMarker.Graven:
                    yOffset = 2.75f;
                    break;
                case MachineMarker.RedMistRaven:
                    yOffset = 3.5f;
                    break;
                case MachineMarker.WildHunt:
                    yOffset = 1.44f;
                    break;
            }
        }
        // Ally HP bar doesn't fade
        if (ally != null)
        {
            doFade = false;
            // The timer bar is a child of this bar and is moved to first sibling, so it draws
            // behind the bar's other children.
            AllyTimerBar newAllyTimerBar = Instantiate(allyTimerPrefab, transform);
            newAllyTimerBar.transform.SetAsFirstSibling();
            newAllyTimerBar.Init(ally);
            // Only Hrimthur and Charybdis change the offset; the other listed allies keep the
            // current value.
            switch (ally.TargetMachine)
            {
                case MachineMarker.Lampetia:
                case MachineMarker.Grootslang:
                case MachineMarker.Cherufe:
                    break;
                case MachineMarker.Hrimthur:
                    yOffset = 2.6f;
                    break;
                case MachineMarker.Charybdis:
                    yOffset = 2.4f;
                    break;
                case MachineMarker.Reaper:
                    break;
            }
        }
        else
        {
            // Non-ally bars start invisible and appear only after Show.
            foregroundImage.alpha = 0;
            backGroundImage.alpha = 0;
        }

    }

    private void Update()
    {
        // The Unity null check is true once the target object is destroyed. The return stops the
        // rest of Update from touching the dead target.
        if (!target)
        {
            Destroy(gameObject);
            return;
        }
        // A deactivated bar gets no further Update calls, so it stays hidden until Show
        // reactivates it.
        if (!target.gameObject.activeSelf)
        {
            gameObject.SetActive(false);
        }
        Vector2 screenPos = CameraManager.Instance.Cam.WorldToScreenPoint(target.transform.position + new Vector3(0, yOffset, 0));
        transform.position = screenPos;
        // The lerp factor is deltaTime * 10, so at 60 fps the width closes about a sixth of the
        // gap each frame. For example, with a full width of 200 and half health, the width goes
        // from 200 to about 183 on the first frame. Max keeps the width from going negative.
        currentBarWidth = Mathf.Max(0, Mathf.Lerp(currentBarWidth, (target.CurrentHealth / target.MaxHealth) * fullBarWidth, Time.deltaTime * 10));

        healthBar.sizeDelta = new Vector2(currentBarWidth, healthBar.sizeDelta.y);

        if (doFade)
        {
            FadeOut();
        }
    }

    private void FadeOut()
    {
        // Each alpha drops only after the delay timer has run out.
        if (foregroundImage.alpha > 0f && fadingDelayTimer <= 0)
        {
            foregroundImage.alpha = Mathf.Max(0, foregroundImage.alpha - Time.deltaTime / fadeTime);
        }
        if (backGroundImage.alpha > 0f && fadingDelayTimer <= 0)
        {
            backGroundImage.alpha = Mathf.Max(0, backGroundImage.alpha - Time.deltaTime / fadeTime);
        }
        // The timer keeps counting while it is at or above zero, so it settles just below zero and
        // fading then continues every frame.
        if (fadingDelayTimer >= 0)
        {
            fadingDelayTimer -= Time.deltaTime;
        }
    }
    /// <summary>
    /// Blanks the bar but leaves it active, so Update keeps tracking the target.
    /// </summary>
    public void Hide()
    {
        foregroundImage.alpha = 0f;
        backGroundImage.alpha = 0f;
    }
    /// <summary>
    /// Reactivates the bar, makes it fully visible and restarts the fade delay.
    /// </summary>
    public void Show()
    {
        gameObject.SetActive(true);
        foregroundImage.alpha = 1f;
        backGroundImage.alpha = 1f;
        fadingDelayTimer = fadingDelayTime;
    }

    /// <summary>
    /// Snaps the width to full without easing, so a reused bar does not animate down from its old
    /// value, and hides the bar.
    /// </summary>
    public void ResetHealthbar()
    {
        healthBar.sizeDelta = new Vector2(fullBarWidth, healthBar.sizeDelta.y);
        currentBarWidth = fullBarWidth;
        foregroundImage.alpha = 0f;
        backGroundImage.alpha = 0f;
    }
}
