/*
 * Drives a scrolling challenge-selection panel that first shows a row of season buttons and, once
 * a season is picked, fills a container with challenge buttons for that season. Update does its
 * work only while the panel's position projects above the top of the camera viewport. While the
 * panel is off-screen, Update arms fadeIn and animateReset instead. The Season handlers set
 * SeasonName, the colours and the flags buttonClicked, seasonPanel and listComplete, so the next
 * visible Update builds the challenge list once. SlideChallengeOut steps back from a challenge
 * list to the seasons, or slides the whole panel out, while SlideIn and BandadeFix toggle
 * arenaGuard and the cursor simulation objects around this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;


public class ChallengeSelect : MonoBehaviour
{
    #region SerializeFields

    [SerializeField]
    private UIAgent agentHierarchy;
    [SerializeField]
    private RectTransform buttonContainer;
    [SerializeField]
    private ChallengeButton buttonPrefab;
    [SerializeField]
    private Sprite idleScroll;

    #endregion

    #region Private Fields

    private Camera currentCamera;
    private ChallengeButton btn;
    [SerializeField]
    private List<Button> seasonButtons;
    [SerializeField]
    private GameObject infoPanel;
    [SerializeField]
    private Text challengeInfoText;
    [SerializeField]
    private Interactable arenaGuard;
    [SerializeField]
    private ButtonList challenges;

    /// <summary>
    /// True once the season buttons have been enabled for this pass; a season pick, ReloadPanel or
    /// SlideChallengeOut clears it so the season block in Update runs again.
    /// </summary>
    private bool seasonPanel;
    private bool challengePanel;
    private bool buttonClicked;
    /// <summary>
    /// Guards the challenge-building loop so buttons are instantiated once per season pick; only
    /// the Season handlers set it false.
    /// </summary>
    private bool listComplete;
    /// <summary>
    /// Filled by the Season handlers from hex strings and passed to each ChallengeButton.Init.
    /// </summary>
    private Color textColor;
    private Color hoverColor;
    private Color seasonImageColor;
    /// <summary>
    /// Set while the panel is off-screen and cleared on the first visible frame, so FadeIn
    /// components are enabled once per return.
    /// </summary>
    private bool fadeIn;
    [SerializeField]
    private UISlide panel = null;
    [SerializeField]
    private Animator anim = null;

    [SerializeField]
    private NPCStoryScript storyScript;

    #endregion

    #region Properties

    internal UIAgent Agent;

    #endregion
    /// <summary>
    /// Every instantiated challenge button is recorded here so the season path in Update and
    /// SlideChallengeOut can destroy them.
    /// </summary>
    private List<GameObject> destroyButtons = new List<GameObject>();
    private bool animateReset;
    private bool slided;
    private ButtonList buttonList;

    /// <summary>
    /// Caches components and registers the panel with GameManager as PanelUiSlide; ButtonList stays
    /// disabled until SlideIn, and anim is replaced by the container's own Animator.
    /// </summary>
    private void Start()
    {
        buttonList = GetComponent<ButtonList>();
        buttonList.enabled = false;
        Agent = GetComponentInChildren<UIAgent>();
        anim = buttonContainer.GetComponent<Animator>();
        currentCamera = UnitySingleton<CameraManager>.Instance.Cam;
        UnitySingleton<GameManager>.Instance.PanelUiSlide = panel;
        seasonImageColor = new Color();
    }

    private void Update()
    {
        #region Agent visibile check (current camera) on Canvas

        // Everything inside runs only when the panel's world position lies above the top edge of
        // the current camera's viewport, where viewport y exceeds 1.
        if (currentCamera.WorldToViewportPoint(panel.transform.position).y > 1.0f)
        {
            
            #region Scroll Static Animation && Fade Buttons In
            // In Expo mode only season buttons 0, 1 and 3 are interactable and faded in, while 2
            // and 4 are disabled, so seasonButtons needs at least five entries.
            if (UnitySingleton<GameManager>.Instance.Expo)
            {
                seasonButtons[2].interactable = false;
                seasonButtons[4].interactable = false;
                seasonButtons[0].interactable = true;
                seasonButtons[1].interactable = true;
                seasonButtons[3].interactable = true;

                if (fadeIn)
                {
                    seasonButtons[0].GetComponent<FadeIn>().enabled = true;
                    seasonButtons[1].GetComponent<FadeIn>().enabled = true;
                    seasonButtons[3].GetComponent<FadeIn>().enabled = true;
                }

                
            }
            else
            {
                foreach (var button in seasonButtons)
                {
                    // A button fades in when its index is below the integer value of
                    // CurrentSeason; for example a value of 3 fades indices 0, 1 and 2. With
                    // exactly two season buttons, both fade whatever the season.
                    if ((fadeIn && (int)SeasonManager.Instance.CurrentSeason > seasonButtons.IndexOf(button)) || fadeIn && seasonButtons.Count == 2)
                    {
                        button.GetComponent<FadeIn>().enabled = true;
                    }
                }
            }

            fadeIn = false;

            // animateReset is set while off-screen and cleared by a season pick or
            // SlideChallengeOut, which decides whether the container Animator is switched back on.
            if (animateReset)
            {
                buttonContainer.GetComponent<Animator>().enabled = true;
            }

            #endregion

            #region Reset to Season Panel

            // A ReloadPanel request reopens the season view: it clears seasonPanel and
            // buttonClicked so the block below runs, sets listComplete so no list is built,
            // reactivates every season button, then clears the request.
            if (UnitySingleton<GameManager>.Instance.ReloadPanel)
            {
                seasonPanel = false;
                buttonClicked = false;
                listComplete = true;
                foreach (var item in seasonButtons)
                {
                    item.gameObject.SetActive(true);
                }

                UnitySingleton<GameManager>.Instance.ReloadPanel = false;
            }
            #endregion

            #region Show Seasons Panel

            // Runs when no season has been picked and the season buttons are not yet shown. It
            // destroys the previous list's buttons and enables the first N season buttons, where N
            // comes from CurrentSeason.GetHashCode().
            if (!buttonClicked && !seasonPanel)
            {
                if (destroyButtons.Count != 0)
                {
                    foreach (GameObject button in destroyButtons)
                    {
                        Destroy(button);
                    }
                }

                for (int i = 0; i < SeasonManager.Instance.CurrentSeason.GetHashCode(); i++)
                {
                    seasonButtons[i].interactable = true;
                    seasonButtons[i].gameObject.SetActive(true);
                }

                seasonPanel = true;
            }

            #endregion

            // Recomputed on every visible frame from seasonPanel, so the value the Season handlers
            // assign is overwritten here.
            challengePanel = !seasonPanel;
            if (panel.gameObject && !listComplete && challengePanel)
            {
                // Gives each new button an increasing Priority in creation order, starting at 0.
                int num = 0;
                foreach (Challenge challenge in GameManager.StaticData.Challenges)
                {
                    #region Expo Testing
                    if (UnitySingleton<GameManager>.Instance.Expo)
                    {
                        // In Expo mode only challenges of the chosen season with id 3 or 5, plus
                        // id 1 when that season is Spring, get a button, and each one is
                        // interactable.
                        if (challenge.Season == UnitySingleton<GameManager>.Instance.SeasonName && ((challenge.ChallengeId == 1 && challenge.Season == Season.Spring) || challenge.ChallengeId == 3 || challenge.ChallengeId == 5))
                        {
                            btn = Instantiate(buttonPrefab, buttonContainer);
                            btn.GetComponent<AddToButtonContainer>().Priority = num;
                            num++;
                            btn.Init(challenge, textColor, hoverColor, storyScript, infoPanel, challengeInfoText, challenge.Season);
                            btn.GetComponent<Button>().interactable = true;
                            destroyButtons.Add(btn.gameObject);
                        }

                    }
                    #endregion
                    else  if ((challenge.Season == UnitySingleton<GameManager>.Instance.SeasonName && challenge.ChallengeId <= SeasonManager.Instance.ReachInSeason) || 
                        (challenge.Season == UnitySingleton<GameManager>.Instance.SeasonName && (int)SeasonManager.Instance.CurrentSeason > (int)challenge.Season))
                    {
                        // Otherwise a challenge of the chosen season is listed when its id is at
                        // most ReachInSeason, or when its season comes before CurrentSeason. For
                        // example, with ReachInSeason 2, ids 1 and 2 appear; the button is
                        // interactable only if challenge.IsActive.
                        btn = Instantiate(buttonPrefab, buttonContainer);
                        btn.GetComponent<AddToButtonContainer>().Priority = num;
                        num++;
                        btn.Init(challenge, textColor, hoverColor, storyScript, infoPanel, challengeInfoText, challenge.Season);
                        btn.GetComponent<Button>().interactable = challenge.IsActive;

                        destroyButtons.Add(btn.gameObject);

                    }
                }
                // Later frames skip the loop until another season pick clears listComplete.
                listComplete = true;
                return;
            }
        }
        else
        {
            animateReset = true;
            fadeIn = true;
        }
        #endregion
    }

    /// <summary>
    /// Enables ButtonList and the panel, starts its slide, disables arenaGuard and sets
    /// WaitForSeceonds to 0.01. It then hides one cursor simulation, checking CursorStrikeTrapSim
    /// first, so CursorProjSim stays visible when both exist.
    /// </summary>
    public void SlideIn()
    {
        buttonList.enabled = true;
        panel.gameObject.SetActive(true);
        panel.enabled = true;
        panel.SlideIn();
        arenaGuard.enabled = false;

        PlayerActions.Instance.WaitForSeceonds = 0.01f;
        if (GameManager.Cursor.CursorStrikeTrapSim != null)
        {
            GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(false);
        }
        else if (GameManager.Cursor.CursorProjSim != null)
        {
            GameManager.Cursor.CursorProjSim.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Branches on whether season button 0 is active. When it is hidden, as after a season pick, it
    /// reactivates buttons 0, 1 and 3 in Expo mode, otherwise those whose index is below
    /// CurrentSeason. When it is active, it re-enables arenaGuard, clears ChangingScene, sets the
    /// player's constraints to FreezeRotation and re-shows the cursor simulation hidden by SlideIn.
    /// </summary>
    public void BandadeFix()
    {
        if (!seasonButtons[0].gameObject.activeSelf)
        {
            if (UnitySingleton<GameManager>.Instance.Expo)
            {
                seasonButtons[0].gameObject.SetActive(true);
                seasonButtons[1].gameObject.SetActive(true);
                seasonButtons[3].gameObject.SetActive(true);
            }
            else
            {
                foreach (var button in seasonButtons)
                {
                    if ((int)SeasonManager.Instance.CurrentSeason > seasonButtons.IndexOf(button))
                    {
                        button.gameObject.SetActive(true);
                    }
                }
            }
        }

        else
        {
            arenaGuard.enabled = true;
            UnitySingleton<GameManager>.Instance.ChangingScene = false;
            GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;

            if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(true);
            }
            else if (GameManager.Cursor.CursorProjSim != null)
            {
                GameManager.Cursor.CursorProjSim.gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// While a challenge list is showing, hidden season button 0 marks that case: it resets the
    /// selection and destroys the challenge buttons, but leaves the season buttons inactive.
    /// Otherwise it closes everything, resetting the flags and the animation and sliding the panel
    /// out.
    /// </summary>
    public void SlideChallengeOut()
    {
        if (!seasonButtons[0].gameObject.activeSelf)
        {
            buttonList.Selected = 0;
            if (destroyButtons.Count != 0)
            {
                foreach (GameObject button in destroyButtons)
                {
                    Destroy(button);
                }
            }
        }
        else
        {
            if (buttonList.enabled)
            {
                buttonList.enabled = false;
            }

            animateReset = false;
            // Rewinds the scroll animation to its first frame on layer 0 and restores the idle
            // sprite before disabling the Animator, so the next opening starts from the idle look.
            anim.Play("NewScrollAnimtion", 0, 0);
            buttonContainer.GetComponent<Image>().sprite = idleScroll;
            anim.enabled = false;

            // Delays the next escape handling by 0.1, and listComplete is set true so no list gets
            // built while the panel is closed.
            UnitySingleton<UIManager>.Instance.EscapeDelay = 0.1f;
            seasonPanel = false;
            UnitySingleton<GameManager>.Instance.ReloadPanel = false;
            buttonClicked = false;
            listComplete = true;
            challengeInfoText.enabled = false;
            foreach (var item in seasonButtons)
            {
                item.GetComponent<FadeIn>().enabled = false;

                // Alpha drops to zero so the re-enabled FadeIn can bring the text back on the next
                // opening.
                var itemText = item.GetComponent<Text>();
                var tempColor = itemText.color;
                tempColor.a = 0f;
                itemText.color = tempColor;

                item.gameObject.SetActive(true);
            }
            slided = false;
            panel.SlideOut();
        }
    }

    /// <summary>
    /// Season handlers do nothing unless agentHierarchy is enabled. Each one records the season and
    /// its colours, sets the flags so the next visible Update builds the list, hides the season
    /// buttons and resets the challenges selection to 0. Spring alone also clears
    /// buttonList.ButtonsInMenu.
    /// </summary>
    public void SeasonSpring()
    {
        if (agentHierarchy.enabled)
        {
            animateReset = false;
            ColorUtility.TryParseHtmlString("#09FF0021", out seasonImageColor);

            UnitySingleton<GameManager>.Instance.SeasonName = Season.Spring;
            challengePanel = true;
            buttonClicked = true;
            seasonPanel = false;
            listComplete = false;
            ColorUtility.TryParseHtmlString("#81A76EAF", out textColor);
            ColorUtility.TryParseHtmlString("#72A15AFF", out hoverColor);

            buttonList.ButtonsInMenu.Clear();

            foreach (var item in seasonButtons)
            {
                item.gameObject.SetActive(false);
            }

            challenges.Selected = 0;
        }
    }

    /// <summary>
    /// Same steps as SeasonSpring for Summer, but it leaves buttonList.ButtonsInMenu untouched.
    /// </summary>
    public void SeasonSummer()
    {
        if (agentHierarchy.enabled)
        {
            animateReset = false;
            ColorUtility.TryParseHtmlString("#EE8F6A80", out seasonImageColor);

            UnitySingleton<GameManager>.Instance.SeasonName = Season.Summer;
            challengePanel = true;
            buttonClicked = true;
            seasonPanel = false;
            listComplete = false;
            ColorUtility.TryParseHtmlString("#FF5252FF", out textColor);
            ColorUtility.TryParseHtmlString("#FF4A4AFF", out hoverColor);

            foreach (var item in seasonButtons)
            {
                item.gameObject.SetActive(false);
            }

            challenges.Selected = 0;
        }
    }

    /// <summary>
    /// Same steps as SeasonSummer for Fall, using one colour for both text and hover.
    /// </summary>
    public void SeasonFall()
    {
        if (agentHierarchy.enabled)
        {
            animateReset = false;
            ColorUtility.TryParseHtmlString("#B2331121", out seasonImageColor);

            UnitySingleton<GameManager>.Instance.SeasonName = Season.Fall;
            challengePanel = true;
            buttonClicked = true;
            seasonPanel = false;
            listComplete = false;
            ColorUtility.TryParseHtmlString("#523E73FF", out textColor);
            ColorUtility.TryParseHtmlString("#523E73FF", out hoverColor);

            foreach (var item in seasonButtons)
            {
                item.gameObject.SetActive(false);
            }

            challenges.Selected = 0;
        }
    }
    /// <summary>
    /// Same steps as SeasonFall for Winter with its own shared text and hover colour.
    /// </summary>
    public void SeasonWinter()
    {
        if (agentHierarchy.enabled)
        {
            animateReset = false;
            ColorUtility.TryParseHtmlString("#74EBEB21", out seasonImageColor);

            UnitySingleton<GameManager>.Instance.SeasonName = Season.Winter;
            challengePanel = true;
            buttonClicked = true;
            seasonPanel = false;
            listComplete = false;
            ColorUtility.TryParseHtmlString("#57A7B5FF", out textColor);
            ColorUtility.TryParseHtmlString("#57A7B5FF", out hoverColor);

            foreach (var item in seasonButtons)
            {
                item.gameObject.SetActive(false);
            }

            challenges.Selected = 0;
        }
    }

    /// <summary>
    /// Same steps as SeasonFall for Blood, reusing Spring's seasonImageColor string.
    /// </summary>
    public void SeasonBlood()
    {
        if (agentHierarchy.enabled)
        {
            animateReset = false;
            ColorUtility.TryParseHtmlString("#09FF0021", out seasonImageColor);

            UnitySingleton<GameManager>.Instance.SeasonName = Season.Blood;
            challengePanel = true;
            buttonClicked = true;
            seasonPanel = false;
            listComplete = false;
            ColorUtility.TryParseHtmlString("#A6001EFF", out textColor);
            ColorUtility.TryParseHtmlString("#A6001EFF", out hoverColor);

            foreach (var item in seasonButtons)
            {
                item.gameObject.SetActive(false);
            }

            challenges.Selected = 0;
        }

    }
}
