/*
 * Runs an in-game shop screen: category buttons open a listing of locked runes (filtered by spell
 * element or spell type) or of potions, and the Buy and multi-buy buttons spend gold on the
 * selected item. The text on the close button doubles as the screen's state: while it reads the
 * localized "back" label a listing is open, and CloseShop returns to the category view; otherwise
 * CloseShop saves and unloads the RuneShop scene. CheckIfCatIsClear recounts the locked runes in
 * every category and decides which category buttons are shown. Start must fill the rune list
 * before any of this runs, because every listing and count reads it.
 */
using DarkTonic.MasterAudio;
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class ShopController : MonoBehaviour
{
    /// <summary>
    /// Items in the listing that is open now. RuneCategory and RuneCatergoyType clear it before
    /// filling it, Potions appends to it, purchases remove sold-out entries from it, and the back
    /// path of CloseShop empties it.
    /// </summary>
    private List<ShopItem> shopItems = new List<ShopItem>();

    /// <summary>
    /// Only when this is set does CloseShop do anything; with it unset, both branches are skipped.
    /// </summary>
    [SerializeField]
    private bool runeShop;

    [SerializeField]
    private Canvas shopCanvasScene;

    [SerializeField]
    private ShopItemGrid shopGridPrefab;

    [SerializeField]
    internal Text tooltipText;

    [SerializeField]
    internal Text costText;

    [SerializeField]
    private Dialogue dialouge;

    /// <summary>
    /// Indexed by position: 0 fire, 1 earth, 2 arcane, 3 frost, 4 blood, 5 strike, 6 follower, 7
    /// pulse, 8 projectile, 9 spawning, 10 trap, 12 light. Index 11 is the one entry gated by
    /// potion counts rather than by runes. The array needs at least 13 entries.
    /// </summary>
    [SerializeField]
    private Button[] CategoryButton;

    [SerializeField]
    private ShopButton shopButtonPrefab;

    [SerializeField]
    private Button buyButton;

    [SerializeField]
    private GameObject toolTiptext;

    [SerializeField]
    private Text closeText;

    [SerializeField]
    private GameObject buyMultiButton;

    [SerializeField]
    private GameObject multiSelectIndicator;

    [SerializeField]
    internal Button2DArray buttonGrid;

    /// <summary>
    /// Per-category counts of locked runes, rebuilt from zero on each CheckIfCatIsClear call. A
    /// rune adds one to the counter for its element and one to the counter for its type.
    /// </summary>
    private int fireRune;

    private int earthRune;

    private int arcaneRune;

    private int bloodRune;

    private int frostRune;

    private int projRune;

    private int contRune;

    private int followerRune;

    private int spawnRune;

    private int trapRune;

    private int lightRune;

    private int strikeRune;

    private Text txPro;

    private ShopItem currentItem;

    private ShopItemGrid shopGrid;

    /// <summary>
    /// Invoked only on the path of CloseShop that unloads the RuneShop scene, after saving.
    /// </summary>
    public Action OnCloseShop
    {
        get;
        set;
    }

    /// <summary>
    /// A list copy of the static rune data made in Start; its elements are the same Rune objects,
    /// so their Unlocked flags reflect purchases.
    /// </summary>
    private List<Rune> runes { get; set; }

    /// <summary>
    /// Must refer to the listing button of the selected rune before Buy runs, since a rune purchase
    /// destroys its game object.
    /// </summary>
    public ShopButton ContextButton { get; set; }

    public ShopItem CurrentItem
    {
        // A non-null item fills the tooltip with a localized description label, a newline and the
        // item text, and sets the cost line to the localized cost label, a space and the price,
        // e.g. "<label> 50". A null item clears only the tooltip, so the previous cost text stays
        // shown.
        set
        {
            this.currentItem = value;
            if (value != null)
            {
                this.tooltipText.text = string.Concat(LocalizationKit.Instance[TextMarker.SpellbookSpellDescription], "\n", this.currentItem.Description);
                this.costText.text = string.Concat(LocalizationKit.Instance[TextMarker.ShopCost], " ", this.currentItem.CostInShop);
                return;
            }
            this.tooltipText.text = string.Empty;
        }
    }

    public ShopController()
    {
    }

    /// <summary>
    /// Needs a selected item, because currentItem is read without a null check. Gold equal to the
    /// price is enough: with 100 gold and a cost of 100 the purchase goes through and leaves 0.
    /// With too little gold nothing happens and no sound plays.
    /// </summary>
    public void Buy()
    {
        if (PlayerInfo.Instance.CurrentGold >= this.currentItem.CostInShop)
        {
            MasterAudio.PlaySound("Purchase_Sound_1", 1f, null, 0f, null, null, false, false);
            PlayerInfo instance = PlayerInfo.Instance;
            instance.CurrentGold = instance.CurrentGold - this.currentItem.CostInShop;
            GameManager.Player.UpdateUI();
            // The branches compare exact runtime types, so each item is treated as a rune or a
            // potion only when its class is exactly Rune or Potion.
            if (this.currentItem.GetType() == typeof(Rune))
            {
                // A rune can be bought only once. The buy button is disabled, the rune is removed
                // from the listing, its button is destroyed and both text fields are cleared, so
                // nothing stays selected on screen.
                this.buyButton.interactable = false;
                PlayerInfo.Instance.UnlockRune((Rune)this.currentItem, true);
                this.shopItems.Remove(this.currentItem);
                UnityEngine.Object.Destroy(this.ContextButton.gameObject);
                this.tooltipText.text = string.Empty;
                this.costText.text = string.Empty;
                UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACh_Magic");
            }
            else if (this.currentItem.GetType() == typeof(Potion))
            {
                PlayerInfo.Instance.BuyPotion((Potion)this.currentItem);
                // Potions are told apart by comparing the item name with the localized health and
                // mana potion names. A count above 998 (that is, 999 or more) ends sales of that
                // potion for this listing.
                if (this.currentItem.ItemName == LocalizationKit.Instance[TextMarker.HealthPotName] && PlayerInfo.Instance.CurrentAmountOfHealthPots > 998)
                {
                    this.buyButton.interactable = false;
                    this.shopItems.Remove(this.currentItem);
                    this.tooltipText.text = string.Empty;
                    this.costText.text = string.Empty;
                }
                if (this.currentItem.ItemName == LocalizationKit.Instance[TextMarker.ManaPotName] && PlayerInfo.Instance.CurrentAmountOfManaPots > 998)
                {
                    this.buyButton.interactable = false;
                    this.shopItems.Remove(this.currentItem);
                    this.tooltipText.text = string.Empty;
                    this.costText.text = string.Empty;
                }
            }
        }
    }

    /// <summary>
    /// Same gold check as Buy with the price scaled by amount: a price of 20 and an amount of 5
    /// need at least 100 gold. Only a Potion gets handed over here, through BuyMultiPotion.
    /// </summary>
    public void BuyMulti(int amount)
    {
        if (PlayerInfo.Instance.CurrentGold >= this.currentItem.CostInShop * amount)
        {
            MasterAudio.PlaySound("Purchase_Sound_1", 1f, null, 0f, null, null, false, false);
            PlayerInfo instance = PlayerInfo.Instance;
            instance.CurrentGold = instance.CurrentGold - this.currentItem.CostInShop * amount;
            GameManager.Player.UpdateUI();
            if (this.currentItem.GetType() == typeof(Potion))
            {
                PlayerInfo.Instance.BuyMultiPotion((Potion)this.currentItem, amount);
                if (this.currentItem.ItemName == LocalizationKit.Instance[TextMarker.HealthPotName])
                {
                    // The multi-buy button is turned off once the count reaches 994, before the
                    // single-item cap of 999 that the next check enforces.
                    if (PlayerInfo.Instance.CurrentAmountOfHealthPots >= 994)
                    {
                        this.buyMultiButton.GetComponent<Button>().interactable = false;
                    }
                    if (PlayerInfo.Instance.CurrentAmountOfHealthPots > 998)
                    {
                        this.shopItems.Remove(this.currentItem);
                        this.buyButton.interactable = false;
                    }
                }
                if (this.currentItem.ItemName == LocalizationKit.Instance[TextMarker.ManaPotName])
                {
                    if (PlayerInfo.Instance.CurrentAmountOfManaPots >= 994)
                    {
                        this.buyMultiButton.GetComponent<Button>().interactable = false;
                    }
                    if (PlayerInfo.Instance.CurrentAmountOfManaPots > 998)
                    {
                        this.shopItems.Remove(this.currentItem);
                        this.buyButton.interactable = false;
                    }
                }
            }
        }
    }

    /// <summary>
    /// Rebuilds the per-category rune counters, may unlock the completion achievement, and shows
    /// each category button only if at least one locked rune is left in that category and the
    /// player has an unlocked spell of the matching element (as first or second element) or type.
    /// </summary>
    public void CheckIfCatIsClear()
    {
        this.arcaneRune = 0;
        this.fireRune = 0;
        this.bloodRune = 0;
        this.earthRune = 0;
        this.frostRune = 0;
        this.spawnRune = 0;
        this.strikeRune = 0;
        this.contRune = 0;
        this.projRune = 0;
        this.trapRune = 0;
        this.followerRune = 0;
        this.lightRune = 0;
        // When every rune is unlocked the loop is skipped and all counters stay zero, which hides
        // every rune category below.
        if (this.runes.Any<Rune>((Rune x) => !x.Unlocked))
        {
            for (int i = 0; i < this.runes.Count; i++)
            {
                if (!this.runes[i].Unlocked)
                {
                    switch (this.runes[i].RequiredElement)
                    {
                        case SpellElement.Arcane:
                            {
                                this.arcaneRune++;
                                break;
                            }
                        case SpellElement.Fire:
                            {
                                this.fireRune++;
                                break;
                            }
                        case SpellElement.Blood:
                            {
                                this.bloodRune++;
                                break;
                            }
                        case SpellElement.Earth:
                            {
                                this.earthRune++;
                                break;
                            }
                        case SpellElement.Frost:
                            {
                                this.frostRune++;
                                break;
                            }
                        case SpellElement.Light:
                            {
                                this.lightRune++;
                                break;
                            }
                    }
                    switch (this.runes[i].RequiredType)
                    {
                        case SpellType.Projectile:
                            {
                                this.projRune++;
                                break;
                            }
                        case SpellType.Pulse:
                            {
                                this.contRune++;
                                break;
                            }
                        case SpellType.Spawning:
                            {
                                this.spawnRune++;
                                break;
                            }
                        case SpellType.Strike:
                            {
                                this.strikeRune++;
                                break;
                            }
                        case SpellType.Trap:
                            {
                                this.trapRune++;
                                break;
                            }
                        case SpellType.Follower:
                            {
                                this.followerRune++;
                                break;
                            }
                    }
                }
            }
        }
        Debug.Log(this.runes.Where<Rune>((Rune x) => x.Unlocked).Count<Rune>());
        // The completion achievement is granted in two cases: exactly 34 unlocked runes with
        // exactly 3 locked Light runes, or exactly 33 unlocked runes with exactly 4 locked Blood
        // runes. Any other totals grant nothing here.
        if (this.runes.Where<Rune>((Rune x) => x.Unlocked).Count<Rune>() == 34 && this.runes.Where<Rune>((Rune x) => {
            if (x.Unlocked)
            {
                return false;
            }
            return x.RequiredElement == SpellElement.Light;
        }).Count<Rune>() == 3)
        {
            UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Complete");
        }
        else if (this.runes.Where<Rune>((Rune x) => x.Unlocked).Count<Rune>() == 33 && this.runes.Where<Rune>((Rune x) => {
            if (x.Unlocked)
            {
                return false;
            }
            return x.RequiredElement == SpellElement.Blood;
        }).Count<Rune>() == 4)
        {
            UnitySingleton<SteamAchievements>.Instance.UnlockSteamAchievement("ACH_Complete");
        }
        // The truth test on s drops missing spell entries before their element fields are read.
        this.CategoryButton[0].gameObject.SetActive(this.fireRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
            if (s && s.Element == SpellElement.Fire)
            {
                return true;
            }
            return s && s.SecondElement == SpellElement.Fire;
        }));
        this.CategoryButton[1].gameObject.SetActive(this.earthRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
            if (s && s.Element == SpellElement.Earth)
            {
                return true;
            }
            return s && s.SecondElement == SpellElement.Earth;
        }));
        this.CategoryButton[2].gameObject.SetActive(this.arcaneRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
            if (s && s.Element == SpellElement.Arcane)
            {
                return true;
            }
            return s && s.SecondElement == SpellElement.Arcane;
        }));
        this.CategoryButton[3].gameObject.SetActive(this.frostRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
            if (s && s.Element == SpellElement.Frost)
            {
                return true;
            }
            return s && s.SecondElement == SpellElement.Frost;
        }));
        this.CategoryButton[4].gameObject.SetActive(this.bloodRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
            if (s && s.Element == SpellElement.Blood)
            {
                return true;
            }
            return s && s.SecondElement == SpellElement.Blood;
        }));
        this.CategoryButton[5].gameObject.SetActive(this.strikeRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Strike));
        this.CategoryButton[6].gameObject.SetActive(this.followerRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Follower));
        this.CategoryButton[7].gameObject.SetActive(this.contRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Pulse));
        this.CategoryButton[8].gameObject.SetActive(this.projRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Projectile));
        this.CategoryButton[9].gameObject.SetActive(this.spawnRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Spawning));
        this.CategoryButton[10].gameObject.SetActive(this.trapRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Trap));
        this.CategoryButton[12].gameObject.SetActive(this.lightRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
            if (s && s.Element == SpellElement.Light)
            {
                return true;
            }
            return s && s.SecondElement == SpellElement.Light;
        }));
        // This entry stays interactable while either potion count is below 999 and is disabled
        // only when both have reached the cap. Its visibility is not changed here.
        this.CategoryButton[11].interactable = (PlayerInfo.Instance.CurrentAmountOfHealthPots < 999 ? true : PlayerInfo.Instance.CurrentAmountOfManaPots < 999);
        // The category view never shows the multi-buy button; only Potions turns it back on.
        this.buyMultiButton.gameObject.SetActive(false);
    }

    /// <summary>
    /// Two modes, both keyed on the close button label. With the back label showing, it returns
    /// from a listing to the category view; with any other label, it leaves the shop.
    /// </summary>
    public void CloseShop()
    {
        if (this.runeShop && this.closeText.text != LocalizationKit.Instance[TextMarker.ShopBack])
        {
            // Saves before unloading the RuneShop scene, then re-enables the player's shopkeeper
            // component and notifies OnCloseShop listeners.
            RSingletonSO<SaveManager>.Instance.StartSave();
            SceneManager.UnloadScene("RuneShop");
            GameManager.Player.ShopKeeper.enabled = true;
            if (this.OnCloseShop != null)
            {
                this.OnCloseShop();
            }
        }
        else if (this.runeShop && this.closeText.text == LocalizationKit.Instance[TextMarker.ShopBack])
        {
            this.multiSelectIndicator.SetActive(false);
            this.buyMultiButton.GetComponent<Button>().interactable = false;
            this.closeText.text = LocalizationKit.Instance[TextMarker.SpellbookCloseButton];
            this.costText.text = "";
            this.tooltipText.text = "";
            this.buyButton.interactable = false;
            // Recomputes the counters first so the visibility checks below use the current unlock
            // state after any purchases in the listing.
            this.CheckIfCatIsClear();
            // Listing buttons are found by their "ShopButton" tag, so every object with that tag
            // in the loaded scenes is destroyed, not only the ones this controller created.
            GameObject[] gameObjectsWithTag = GameObject.FindGameObjectsWithTag("ShopButton");
            for (int i = 0; i < gameObjectsWithTag.Length; i++)
            {
                UnityEngine.Object.Destroy(gameObjectsWithTag[i]);
            }
            this.shopItems.Clear();
            Button[] categoryButton = this.CategoryButton;
            for (int j = 0; j < categoryButton.Length; j++)
            {
                Button button = categoryButton[j];
                this.CategoryButton[0].gameObject.SetActive(this.fireRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
                    if (s && s.Element == SpellElement.Fire)
                    {
                        return true;
                    }
                    return s && s.SecondElement == SpellElement.Fire;
                }));
                this.CategoryButton[1].gameObject.SetActive(this.earthRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
                    if (s && s.Element == SpellElement.Earth)
                    {
                        return true;
                    }
                    return s && s.SecondElement == SpellElement.Earth;
                }));
                this.CategoryButton[2].gameObject.SetActive(this.arcaneRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
                    if (s && s.Element == SpellElement.Arcane)
                    {
                        return true;
                    }
                    return s && s.SecondElement == SpellElement.Arcane;
                }));
                this.CategoryButton[3].gameObject.SetActive(this.frostRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
                    if (s && s.Element == SpellElement.Frost)
                    {
                        return true;
                    }
                    return s && s.SecondElement == SpellElement.Frost;
                }));
                this.CategoryButton[4].gameObject.SetActive(this.bloodRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
                    if (s && s.Element == SpellElement.Blood)
                    {
                        return true;
                    }
                    return s && s.SecondElement == SpellElement.Blood;
                }));
                this.CategoryButton[5].gameObject.SetActive(this.strikeRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Strike));
                this.CategoryButton[6].gameObject.SetActive(this.followerRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Follower));
                this.CategoryButton[7].gameObject.SetActive(this.contRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Pulse));
                this.CategoryButton[8].gameObject.SetActive(this.projRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Projectile));
                this.CategoryButton[9].gameObject.SetActive(this.spawnRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Spawning));
                this.CategoryButton[10].gameObject.SetActive(this.trapRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => s && s.Type == SpellType.Trap));
                // Unlike CheckIfCatIsClear, this path always shows index 11; whether it can be
                // clicked still depends on the interactable state set there.
                this.CategoryButton[11].gameObject.SetActive(true);
                this.CategoryButton[12].gameObject.SetActive(this.lightRune > 0 && PlayerInfo.Instance.UnlockedSpells.Any<Spell>((Spell s) => {
                    if (s && s.Element == SpellElement.Light)
                    {
                        return true;
                    }
                    return s && s.SecondElement == SpellElement.Light;
                }));
                this.toolTiptext.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Skipped while the application is quitting. Otherwise it clears the game manager's
    /// scene-change flag and assigns FreezeRotation to the player's rigidbody, which replaces any
    /// other constraints it had.
    /// </summary>
    private void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            UnitySingleton<GameManager>.Instance.ChangingScene = false;
            GameManager.Player.RBody.constraints = RigidbodyConstraints2D.FreezeRotation;
        }
    }

    /// <summary>
    /// Previews the cost of buying amount units, e.g. a price of 25 and an amount of 10 shows
    /// "&lt;label&gt; 250". Nothing changes while both buy buttons are disabled or no item is
    /// selected.
    /// </summary>
    public void MouseOverChangeText(int amount)
    {
        if (this.buyButton.interactable || this.buyMultiButton.gameObject.GetComponent<Button>().interactable)
        {
            if (this.currentItem != null)
            {
                this.costText.text = string.Concat(LocalizationKit.Instance[TextMarker.ShopCost], " ", this.currentItem.CostInShop * amount);
            }
        }
    }

    /// <summary>
    /// The rune list must be set before CheckIfCatIsClear, which reads it. The buy button starts
    /// disabled until an item is chosen.
    /// </summary>
    private void Start()
    {
        this.runes = GameManager.StaticData.Runes.ToList<Rune>();
        this.toolTiptext.SetActive(false);
        this.buyButton.interactable = false;
        this.CheckIfCatIsClear();
        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
    }

    /// <summary>
    /// Lists runes whose RequiredType equals the given int cast to SpellType; only runes with a
    /// positive price that are still locked qualify. The close label switches to back and the
    /// tooltip shows even if nothing matches. In that case the category buttons stay visible and no
    /// listing buttons are made.
    /// </summary>
    public void RuneCatergoyType(int element)
    {
        this.shopItems.Clear();
        this.toolTiptext.SetActive(true);
        this.closeText.text = LocalizationKit.Instance[TextMarker.ShopBack];
        for (int i = 0; i < this.runes.Count; i++)
        {
            if (this.runes[i].CostInShop > 0 && !this.runes[i].Unlocked && this.runes[i].RequiredType == (SpellType)element)
            {
                this.shopItems.Add(this.runes[i]);
            }
        }
        if (this.shopItems.Count != 0)
        {
            Button[] categoryButton = this.CategoryButton;
            for (int j = 0; j < categoryButton.Length; j++)
            {
                categoryButton[j].gameObject.SetActive(false);
            }
            int priority = 0;
            foreach (ShopItem shopItem in this.shopItems)
            {
                // Instantiate copies the prefab's current component values, so setting Priority on
                // the prefab before each copy gives the clones 0, 1, 2 and so on in list order.
                // Resetting it to 0 afterwards leaves the prefab as it was for the next listing.
                this.shopButtonPrefab.GetComponent<AddToButtonContainer>().Priority = priority++;
                ShopButton shopButton = UnityEngine.Object.Instantiate<ShopButton>(this.shopButtonPrefab, this.shopGridPrefab.transform);
                shopButton.Init(shopItem, this, this.buyButton, this.buyMultiButton);
                // Scale is forced to 1 after parenting the clone under the grid.
                shopButton.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            this.shopButtonPrefab.GetComponent<AddToButtonContainer>().Priority = 0;
        }
    }

    /// <summary>
    /// Same as RuneCatergoyType, but matches the rune's RequiredElement against the int cast to
    /// SpellElement.
    /// </summary>
    public void RuneCategory(int element)
    {
        this.shopItems.Clear();
        this.toolTiptext.SetActive(true);
        this.closeText.text = LocalizationKit.Instance[TextMarker.ShopBack];
        for (int i = 0; i < this.runes.Count; i++)
        {
            if (this.runes[i].CostInShop > 0 && !this.runes[i].Unlocked && this.runes[i].RequiredElement == (SpellElement)element)
            {
                this.shopItems.Add(this.runes[i]);
            }
        }
        if (this.shopItems.Count != 0)
        {
            Button[] categoryButton = this.CategoryButton;
            for (int j = 0; j < categoryButton.Length; j++)
            {
                categoryButton[j].gameObject.SetActive(false);
            }
            int priority = 0;
            foreach (ShopItem shopItem in this.shopItems)
            {
                this.shopButtonPrefab.GetComponent<AddToButtonContainer>().Priority = priority++;
                ShopButton shopButton = UnityEngine.Object.Instantiate<ShopButton>(this.shopButtonPrefab, this.shopGridPrefab.transform);
                shopButton.Init(shopItem, this, this.buyButton, this.buyMultiButton);
                shopButton.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            this.shopButtonPrefab.GetComponent<AddToButtonContainer>().Priority = 0;
        }
    }

    /// <summary>
    /// Appends every potion from the static data to shopItems as the list stands, without clearing
    /// it first; the back path of CloseShop is what empties it. Potions at the 999 cap are not
    /// filtered out here, and the multi-buy button is shown.
    /// </summary>
    public void Potions()
    {
        this.toolTiptext.SetActive(true);
        this.closeText.text = LocalizationKit.Instance[TextMarker.ShopBack];
        this.buyMultiButton.SetActive(true);
        for (int i = 0; i < GameManager.StaticData.Potions.Count; i++)
        {
            this.shopItems.Add(GameManager.StaticData.Potions[i]);
        }
        if (this.shopItems.Count != 0)
        {
            Button[] categoryButton = this.CategoryButton;
            for (int j = 0; j < categoryButton.Length; j++)
            {
                categoryButton[j].gameObject.SetActive(false);
            }
            int priority = 0;
            foreach (ShopItem shopItem in this.shopItems)
            {
                this.shopButtonPrefab.GetComponent<AddToButtonContainer>().Priority = priority++;
                ShopButton shopButton = UnityEngine.Object.Instantiate<ShopButton>(this.shopButtonPrefab, this.shopGridPrefab.transform);
                shopButton.Init(shopItem, this, this.buyButton, this.buyMultiButton);
                shopButton.transform.localScale = new Vector3(1f, 1f, 1f);
            }
            this.shopButtonPrefab.GetComponent<AddToButtonContainer>().Priority = 0;
        }
    }

    /// <summary>
    /// Runs every frame. While the close label reads the close text (the category view), cost and
    /// tooltip are blanked, so leftovers from a listing never show there. The button grid is
    /// re-enabled each frame as well.
    /// </summary>
    private void Update()
    {
        if (this.closeText.text == LocalizationKit.Instance[TextMarker.SpellbookCloseButton])
        {
            this.costText.text = "";
            this.tooltipText.text = "";
        }
        this.buttonGrid.enabled = true;
    }
}

/// <summary>
/// Layout holder for the listing buttons; the attributes make Unity add a GridLayoutGroup and a
/// ContentSizeFitter wherever this component is attached.
/// </summary>
[RequireComponent(typeof(GridLayoutGroup))]
[RequireComponent(typeof(ContentSizeFitter))]
public class ShopItemGrid : MonoBehaviour
{
    public ShopItemGrid()
    {
    }
}
