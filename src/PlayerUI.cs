/*
 * Drives the player's HUD. Init stores the player and builds the spell bar from SpellbarManager's
 * active spells, and each Update then eases the health and mana bars toward their current-to-max
 * ratios. Spell bar items sit in spellBarItems, with the normal slots first and the arch slot
 * after them. Cooldown and channel effects are animator instances parented onto an item, with
 * their speed scaled to the duration and destroyed when it ends, except the arch overlay, which
 * stays frozen until UpdateCharge fills the charge bar. Init must run before the first Update,
 * because a missing player makes the HUD destroy itself.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using DarkTonic.MasterAudio;

using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.Events;

#pragma warning disable 649
public class PlayerUI : MonoBehaviour
{
    public CanvasGroup SpellbarGroup { get => spellbarGroup; }
    public GameObject SaveIndicator { get => saveIindicator; }
    public Text CoinTextField { get => coinTextField; set => coinTextField = value; }
    public GameObject RewardPanel { get => rewardPanel; set => rewardPanel = value; }
    public GameObject MenuButton { get => menuButton; set => menuButton = value; }
    public CanvasGroup CoinGroup { get => coinGroup; set => coinGroup = value; }

    [SerializeField]
    private RectTransform archSpellCharge = null;

    [SerializeField]
    private RectTransform hpBar = null;

    [SerializeField]
    private CanvasGroup coinGroup = null;

    [SerializeField]
    private RectTransform manaBar = null;

    [SerializeField]
    internal Animator dashCooldown = null;

    [SerializeField]
    private Text coinTextField = null;

    [SerializeField]
    private GameObject spellSpawnPoint1 = null;

    [SerializeField]
    private GameObject spellSpawnPoint2 = null;

    [SerializeField]
    private GameObject spellSpawnPoint3 = null;

    [SerializeField]
    private GameObject spellSpawnPoint4 = null;

    [SerializeField]
    private GameObject archspellLocation = null;

    [SerializeField]
    private PotionUI healthPotionUIPrefab = null;

    [SerializeField]
    private PotionUI manaPotionUIPrefab = null;

    [SerializeField]
    private SpellBarItem spellBarItemPrefab = null;

    [SerializeField]
    private Animator spellOverlayPrefab = null;

    [SerializeField]
    private GameObject rewardPanel = null;

    [SerializeField]
    private List<Sprite> bookSprite = null;

    [SerializeField]
    private List<GameObject> potionSpawn = null;

    [SerializeField]
    private Animator castingIndicatorPrefab = null;

    [SerializeField]
    private GameObject menuButton = null;

    [SerializeField]
    internal SpellbookController Controller = null;

    [SerializeField]
    internal ButtonListHorizontal buttonsForControllerSpellbook = null;

    [SerializeField]
    internal Button2DArray spellbookSpellButtonsController = null;

    [SerializeField]
    private CanvasGroup spellbarGroup = null;

    [SerializeField]
    internal Button SpellButton = null;

    [SerializeField]
    internal Button RunesButton = null;

    [SerializeField]
    internal GameObject ContinuePanel = null;

    [SerializeField]
    internal GameObject ContinueButton = null;
    [SerializeField]
    private GameObject saveIindicator = null;

    public FadeIn MoraleScale;

    public FadeOut MoraleScaleOut;

    internal PotionUI ManaPotionUI;

    internal PotionUI HealthPotionUI;

    internal List<SpellBarItem> spellBarItems = new List<SpellBarItem>();

    private Player player;
    private int lastSelectedSpell;

    private float healthBarShowTimer = 5.0f;
    private float spellBarShowTimer = 5.0f;

    /// <summary>
    /// Bar widths read once in Start from the scene layout; every fill width is a fraction of
    /// these.
    /// </summary>
    private float healthBarFullSize;
    private float manaBarFullSize;

    private const float HP_LERP_SPEED = 10.0f;

    private float curCooldownLightness;

    private const float ELEMENT_SHOW_TIME = 5.0f;
    private const float ELEMENT_FADE_TIME = 0.8f;

    internal Image SelectedImage;

    private bool fadeUI = true;
    internal bool SuccesfulInput;

    /// <summary>
    /// Overlays made by SetArchSpellCooldown and SetSpellCooldown, kept so DestroyCooldowns can
    /// remove them all at once.
    /// </summary>
    private List<GameObject> spellOverLayObjects = new List<GameObject>();
    public void Init(Player player)
    {
        // The player must be set before Update runs, and SetUpSpellbar here creates the items for
        // the spells active right now.
        this.player = player;
        SetUpSpellbar();
    }

    private void Start()
    {
        // Taken before any Update shrinks the bars, so the scene must lay the bars out at full
        // width.
        healthBarFullSize = hpBar.sizeDelta.x;
        manaBarFullSize = manaBar.sizeDelta.x;
        coinTextField.text = PlayerInfo.Instance.CurrentGold.ToString();
        // Keeps fadeUI in step with the loaded scene: it is false only in the scene named Arena.
        SceneManager.activeSceneChanged += ShouldUseFade;
    }

    private void ShouldUseFade(Scene oldScene, Scene newScene)
    {
        fadeUI = newScene.name != "Arena";
    }

    /// <summary>
    /// Can be called again: potion displays are made only when missing, and spell items only for
    /// indices past the current count, so UpdateSpellbarUI adds items for new spells without
    /// duplicating old ones.
    /// </summary>
    private void SetUpSpellbar()
    {
        if (HealthPotionUI == null)
        {
            HealthPotionUI = Instantiate(healthPotionUIPrefab);
            HealthPotionUI.transform.SetParent(potionSpawn[0].transform, false);
        }

        // The prefab's own AddToButtonContainer is edited in place: its container is set here, and
        // Priority is set before each Instantiate and put back to 0 afterward.
        AddToButtonContainer addToButtons = spellBarItemPrefab.GetComponent<AddToButtonContainer>();
        addToButtons.container = buttonsForControllerSpellbook;

        for (int i = 0; i < SpellbarManager.Instance.SpellBar.ActiveSpells.Count; i++)
        {
            // Example: with three items already built and four active spells, only i = 3 makes a
            // new item.
            if (spellBarItems.Count <= i)
            {
                addToButtons.Priority = i;
                SpellBarItem go = Instantiate(spellBarItemPrefab);
                // Each button both switches the spell and disables the controller spellbook list,
                // and is registered with the controller button grid.
                Button button = go.GetComponent<AddToButtonContainer>().Button;
                button.onClick.AddListener(go.ChangeSpell);
                button.onClick.AddListener(buttonsForControllerSpellbook.DisableFromButton);
                spellbookSpellButtonsController.SpellbarUIRefButtons.Add(button);

                // Normal slot i is parented under spawn point i + 1.
                switch (i)
                {
                    case 0:
                        go.transform.SetParent(spellSpawnPoint1.transform, false);
                        break;
                    case 1:
                        go.transform.SetParent(spellSpawnPoint2.transform, false);
                        break;
                    case 2:
                        go.transform.SetParent(spellSpawnPoint3.transform, false);
                        break;
                    case 3:
                        go.transform.SetParent(spellSpawnPoint4.transform, false);
                        break;
                }
                go.Init(this, i);
                spellBarItems.Add(go);

            }

        }
        // With four normal items the count is 4 and the arch item becomes the fifth; after that
        // the count is 5 and this check stops a second arch item.
        if (SpellbarManager.Instance.SpellBar.ActiveArchSpell && spellBarItems.Count <= 4)
        {

            // Gives the arch button the priority after the last normal slot. After four spells
            // the slot count is 4, so this makes it 4.
            addToButtons.Priority = spellBarItems.Count;
            SpellBarItem go = Instantiate(spellBarItemPrefab);
            Button button = go.GetComponent<AddToButtonContainer>().Button;
            button.onClick.AddListener(go.ChangeArchSpell);
            button.onClick.AddListener(buttonsForControllerSpellbook.DisableFromButton);
            spellbookSpellButtonsController.SpellbarUIRefButtons.Add(button);
            go.transform.SetParent(archspellLocation.transform, false);
            // The arch item is initialised with index 4, the index the arch methods below use to
            // look it up in spellBarItems.
            go.Init(this, 4);
            spellBarItems.Add(go);


            // Starts the arch slot in its charging state with an empty charge bar.
            SetArchSpellCooldown();
        }

        addToButtons.Priority = 0;

        if (ManaPotionUI == null)
        {
            ManaPotionUI = Instantiate(manaPotionUIPrefab);
            ManaPotionUI.transform.SetParent(potionSpawn[1].transform, false);
        }

        // A potion display is hidden when its stock is zero; nothing in this class shows it again.
        if (PlayerInfo.Instance.CurrentAmountOfHealthPots == 0)
        {
            HealthPotionUI.gameObject.SetActive(false);
        }

        if (PlayerInfo.Instance.CurrentAmountOfManaPots == 0)
        {
            ManaPotionUI.gameObject.SetActive(false);
        }
        // Makes the whole spell bar fully visible after each build.
        spellbarGroup.alpha = 1;


    }

    /// <summary>
    /// selectedSpell indexes spellBarItems, so 4 refers to the arch item.
    /// </summary>
    public void SpellChannelingUI(int selectedSpell, float channelTime)
    {
        Animator go = Instantiate(castingIndicatorPrefab);
        go.transform.SetParent(spellBarItems[selectedSpell].transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Dividing the speed stretches the animation over the channel: channelTime 2 halves the
        // speed, so a clip lasting one second at the prefab speed runs two seconds, matching the
        // Destroy delay. channelTime must be above zero.
        go.speed = go.speed / channelTime;
        spellBarShowTimer = ELEMENT_SHOW_TIME;

        Destroy(go.gameObject, channelTime);
    }

    void Update()
    {
        // Unity's overloaded check also treats a destroyed player as missing, so the HUD removes
        // itself once the player is gone.
        if (!player)
        {
            Destroy(gameObject);
            return;
        }

        var sizeDelta = hpBar.sizeDelta;
        // Mathf.Lerp clamps its factor to 0..1, so each frame closes 10 × deltaTime of the gap,
        // about a sixth at 60 fps. Example: with a full width of 200, health 50 of 100 and the bar
        // at 200, the next frame gives 200 + (100 − 200) × 0.167 ≈ 183. At ten frames per second
        // or slower the bar jumps straight to the target.
        sizeDelta.x = Mathf.Lerp(sizeDelta.x, player.CurrentHealth / (float)PlayerInfo.Instance.CurrentMaxHealth * healthBarFullSize,
            HP_LERP_SPEED * Time.deltaTime);
        hpBar.sizeDelta = sizeDelta;

        var manaSizeDelta = manaBar.sizeDelta;
        manaSizeDelta.x = Mathf.Lerp(manaSizeDelta.x, player.CurrentMana / (float)PlayerInfo.Instance.CurrentMaxMana * manaBarFullSize,
            HP_LERP_SPEED * Time.deltaTime);

        manaBar.sizeDelta = manaSizeDelta;



        lastSelectedSpell = player.SelectedSpell;
    }

    public void UpdateCharge()
    {
        // While under 5, each call asks for a height 0.25 above the current one, so from the 0 set
        // by SetArchSpellCooldown twenty calls fill the bar.
        if (SpellbarManager.Instance.SpellBar.HasArchSpell == true && archSpellCharge.sizeDelta.y < 5)
        {
            archSpellCharge.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, (archSpellCharge.sizeDelta.y + 0.25f));
            // On reaching full height, the charged sound plays and the frozen overlay on the arch
            // item is removed.
            if (archSpellCharge.sizeDelta.y == 5)
            {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Arch_Spell_Charged");
                Destroy(spellBarItems[4].transform.Find("SpellOverlay(Clone)").gameObject);
            }

        }
    }

    /// <summary>
    /// Runs the same single easing step as Update, so calling it moves the mana bar one step
    /// further within that frame.
    /// </summary>
    public void UpdateManaBar()
    {
        var manaSizeDelta = manaBar.sizeDelta;
        manaSizeDelta.x = Mathf.Lerp(manaSizeDelta.x, player.CurrentMana / (float)PlayerInfo.Instance.CurrentMaxMana * manaBarFullSize,
            HP_LERP_SPEED * Time.deltaTime);

        manaBar.sizeDelta = manaSizeDelta;
    }
    public void UpdateSpellbarUI()
    {
        SetUpSpellbar();
    }

    /// <summary>
    /// Puts a timed overlay on every item, arch item included, and sets each item's FadeIn timer to
    /// the same duration; cdTime must be above zero.
    /// </summary>
    public void SetAllSpellCooldown(float cdTime)
    {
        for (int i = 0; i < spellBarItems.Count; i++)
        {
            Animator go = Instantiate(spellOverlayPrefab);
            go.transform.SetParent(spellBarItems[i].transform);
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;
            go.speed = go.speed / cdTime;
            spellBarShowTimer = ELEMENT_SHOW_TIME;
            spellBarItems[i].FadeIn.enabled = true;
            spellBarItems[i].FadeIn.Timer = cdTime;


            Destroy(go.gameObject, cdTime);
        }

    }

    public void SetArchSpellCooldown()
    {
        Transform t;
        // An overlay left from a previous charge is removed first, so only one sits on the arch
        // item.
        if ((t = spellBarItems[4].transform.Find("SpellOverlay(Clone)")) != null)
        {
            Destroy(t.gameObject);
        }
        Animator go = Instantiate(spellOverlayPrefab);

        go.transform.SetParent(spellBarItems[4].transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Speed 0 freezes the overlay; it stays until UpdateCharge fills the charge bar or
        // DestroyCooldowns clears it.
        go.speed = 0;
        spellBarShowTimer = ELEMENT_SHOW_TIME;
        player.ArchSpellCD = go.gameObject;
        spellOverLayObjects.Add(go.gameObject);

        // Resetting the height to 0 restarts the count that UpdateCharge uses to reach 5.
        archSpellCharge.sizeDelta = new Vector2(archSpellCharge.sizeDelta.x, 0);


        Image buttonImage;
        buttonImage = spellBarItems[4].buttonForSpellSelect.GetComponent<Image>();
        Color spellChargeBarColor = buttonImage.color;
        // The arch button is drawn at half opacity while charging.
        spellChargeBarColor.a = 0.5f;
        buttonImage.color = spellChargeBarColor;
    }

    public void SetSpellCooldown(int selectedSpell, float cdTime)
    {
        Transform t;
        // Replacing any existing overlay keeps repeated casts on the same slot from stacking
        // overlays.
        if ((t = spellBarItems[selectedSpell].transform.Find("SpellOverlay(Clone)")) != null)
        {
            Destroy(t.gameObject);
        }
        Animator go = Instantiate(spellOverlayPrefab);

        go.transform.SetParent(spellBarItems[selectedSpell].transform);
        go.transform.localPosition = Vector3.zero;
        go.transform.localScale = Vector3.one;
        // Same scaling as in SpellChannelingUI: cdTime 4 quarters the speed, and the overlay is
        // destroyed after 4 seconds.
        go.speed /= cdTime;
        spellBarShowTimer = ELEMENT_SHOW_TIME;

        // FadeIn is switched off and on around the new timer so Unity's disable and enable
        // callbacks run with it; the timer is half a second longer than the cooldown.
        spellBarItems[selectedSpell].FadeIn.enabled = false;
        spellBarItems[selectedSpell].FadeIn.Timer = cdTime + 0.5f;
        spellBarItems[selectedSpell].FadeIn.enabled = true;
        spellOverLayObjects.Add(go.gameObject);
        Destroy(go.gameObject, cdTime);
    }

    public void UpdateGoldUI()
    {
        coinTextField.text = PlayerInfo.Instance.CurrentGold.ToString();
    }

    /// <summary>
    /// Pauses or unpauses only when the GameManager allows it.
    /// </summary>
    public void togglePause()
    {
        if (GameManager.Instance.CanPause)
        {
            GameManager.Instance.TogglePause();
        }
    }

    public void BookHoverDiableCast()
    {
        // Stops the player casting; the exit method below turns casting back on.
        GameManager.Player.canCast = false;
    }

    public void BookHoverExitEnableCast()
    {

        GameManager.Player.canCast = true;
    }
    internal void DestroyCooldowns()
    {
        // Destroys every tracked overlay and empties the list, so later cooldowns start from an
        // empty list.
        for (int j = 0; j < spellOverLayObjects.Count; j++)
        {
            Destroy(spellOverLayObjects[j]);
        }

        spellOverLayObjects.Clear();

    }

    public void UserContinue()
    {
        // Resumes play: the continue button stops taking clicks, the panel is hidden, time runs at
        // normal scale, the dash cooldown, selected image and menu button are shown again, and the
        // SFX bus is unpaused.
        GameManager.Player.PlayerUI.ContinueButton.GetComponent<Button>().interactable = false;
        GameManager.Player.PlayerUI.ContinuePanel.SetActive(false);
        Time.timeScale = 1f;
        player.PlayerUI.dashCooldown.gameObject.SetActive(true);
        player.PlayerUI.SelectedImage.gameObject.SetActive(true);
        player.PlayerUI.MenuButton.SetActive(true);
        MasterAudio.UnpauseBus("SFX");
    }

    public void UserNoContiune()
    {
        // Time scale is restored before the transition to the IntroImage scene, and the HUD pieces
        // and SFX bus are restored as in UserContinue.
        Time.timeScale = 1f;
        GameManager.Instance.SceneTransition("IntroImage", true);
        player.PlayerUI.dashCooldown.gameObject.SetActive(true);
        player.PlayerUI.SelectedImage.gameObject.SetActive(true);
        player.PlayerUI.MenuButton.SetActive(true);
        MasterAudio.UnpauseBus("SFX");
    }
}
