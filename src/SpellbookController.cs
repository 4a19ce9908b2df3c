/*
 * Runs the in-game spellbook screen, which has two tabs. The spells tab lists unlocked spells and
 * arch spells that are not on the spell bar. The runes tab shows the runes that fit the selected
 * spell and that spell's four rune slots. OnEnable tears down any earlier buttons, records the
 * cursor indicators and builds the spells tab. EditSpell and EditRune track which bar slot is
 * being edited, and the menu-switch methods swap tab art and flip agent.RunStop. Update routes
 * return and number keys through those paths. CloseSpellbook destroys every generated button,
 * saves and hides the screen.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using UnityEngine.SceneManagement;

public class SpellbookController : MonoBehaviour
{
    [SerializeField]
    private GameObject spellbook;

    [SerializeField]
    private UIAgent agent;

    /// <summary>
    /// Overwritten in each OnEnable with only the unlocked runes. A rune's index in this list
    /// becomes its button's navigation priority.
    /// </summary>
    [SerializeField]
    private List<Rune> runes;

    /// <summary>
    /// Indexed 0 to 5 by the tab-switch methods, so it needs at least six sprites.
    /// </summary>
    [SerializeField]
    private List<Sprite> buttonImages;

    [SerializeField]
    private Image spellsMenuImage;
    [SerializeField]
    private Image runesMenuImage;

    /// <summary>
    /// The Button2DArray on this same GameObject, fetched in Awake. It is handed to the spell and
    /// rune button prefabs as their container before they are cloned.
    /// </summary>
    internal Button2DArray array;
    /// <summary>
    /// Whether the cursor's projectile and strike indicators were active when the book opened.
    /// CloseSpellbook uses them to turn one of them back on.
    /// </summary>
    private bool projIndicatorActive;
    private bool strikeIndicatprActive;

    internal Rune SelectedRune;

    #region backingfield
    private Spell currentlySelected;
    #endregion
    /// <summary>
    /// Setting a new spell rebuilds the runes view only while the runes-on-spell text is visible in
    /// the hierarchy. Setting null only resets that label. Any other value is stored without a
    /// rebuild.
    /// </summary>
    internal Spell CurrentlySelected
    {
        get
        {
            return currentlySelected;
        }
        set
        {
            // Comparing with the current value stops a repeated selection of the same spell from
            // destroying and re-creating all rune buttons.
            if (value != null && value != currentlySelected && runesOnSpellText.gameObject.activeInHierarchy)
            {
                CurrentlySelectedWorkings(value);
            }
            else if (value == null)
            {

                runesOnSpellText.text = LocalizationKit.Instance[TextMarker.SpellbookRunesOnSpell];
            }
            // Stored after the rebuild. CurrentlySelectedWorkings also writes the field first,
            // because its own code reads currentlySelected.
            currentlySelected = value;
        }
    }

    /// <summary>
    /// Rebuilds the runes tab for one spell. It clears old rune buttons and slot widgets, resets
    /// the labels and adds a button for each fitting rune. It then creates four slot widgets filled
    /// from the spell's entry on the spell bar. Callers are the CurrentlySelected setter and
    /// ChangeController when returning to gamepad input.
    /// </summary>
    private void CurrentlySelectedWorkings(Spell value)
    {
        
        for (int i = 0; i < runeComps.Count; i++)
        {
            // Unity's overloaded null test treats an already destroyed object as null, so entries
            // destroyed elsewhere are skipped here.
            if (runeComps[i] != null && runeComps[i].gameObject != null)
                Destroy(runeComps[i].gameObject);
        }

        for (int i = 0; i < runeButtons.Count; i++)
        {
            if (runeButtons[i] != null && runeButtons[i].gameObject != null)
                Destroy(runeButtons[i].gameObject);
        }

        runeComps.Clear();
        runeButtons.Clear();

        currentlySelected = value;

        runesHeader.text = LocalizationKit.Instance[TextMarker.SpellbookRunesHeader];

        runesOnSpellText.text = LocalizationKit.Instance[TextMarker.SpellbookRunesOnSpell];

        runeName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneEmpty];

        // The hint depends on the device that sent the last input: selection instructions for a
        // gamepad, drag-and-drop instructions otherwise.
        runeDescription.text = PlayerActions.Instance.InputCameFromGamePad ? 
            LocalizationKit.Instance[TextMarker.SpellbookRuneSelectionController] : LocalizationKit.Instance[TextMarker.SpellbookRuneDragAndDropDescription];

        SpellType type = currentlySelected.Type;
        SpellElement element = currentlySelected.Element;
        SpellElement secondElement = currentlySelected.SecondElement;
        // The prefab's own component is edited before each Instantiate so every clone starts with
        // that container and priority. Priority is put back to 0 afterwards so the prefab keeps
        // its default.
        AddToButtonContainer RUNE_button_relesed = runeButtonPrefab.GetComponent<AddToButtonContainer>();
        RUNE_button_relesed.container = array;

        for (int i = 0; i < runes.Count; i++)
        {

            // A rune fits if its required type matches, or its required element matches either
            // element. The second element counts only when it is not None, so a None requirement
            // is not matched through an empty second element.
            if (runes[i].RequiredType == type || runes[i].RequiredElement == element 
                || (runes[i].RequiredElement == secondElement && secondElement != SpellElement.None))
            {
                // Example: with runes [A, B, C] where only A and C fit, the buttons get priorities
                // 0 and 2. The gap follows the skipped rune.
                RUNE_button_relesed.Priority = i;
                SpellBookRuneButton spellRune = Instantiate(runeButtonPrefab, runeGrid.transform);
                spellRune.Init(this, runes[i]);
                spellRune.transform.localScale = Vector3.one;
                runeButtons.Add(spellRune);
            }
        }
        RUNE_button_relesed.Priority = 0;

        AddToButtonContainer SpellRune_buttom_relesed = runeCompPrefab.GetComponent<AddToButtonContainer>();
        SpellRune_buttom_relesed.container = runesOnSpell;

        // A spell always shows exactly four slot widgets, numbered 0 to 3.
        for (int i = 0; i < 4; i++)
        {
            SpellRune_buttom_relesed.Priority = i;
            RuneCompUI runeTemplate = Instantiate(runeCompPrefab);
            runeTemplate.transform.SetParent(runeCompGroup.transform);
            // Finds the bar entry whose Spell is the selected spell and passes the rune in slot i.
            // ElementAt throws unless that entry's Runes holds at least four items. Null entries
            // are allowed, as NewRuneForText shows.
            runeTemplate.Init(i, this, value,SpellbarManager.Instance.SpellBar.ActiveSpells.Find((SpellComposition s) =>
            {
                return s.Spell == value;
            }).Runes.ElementAt(i));
            // SetParent keeps the world transform by default, which can leave an odd local scale
            // under a scaled grid. Forcing it to one keeps the widget at its designed size.
            runeTemplate.transform.localScale = Vector3.one;
            runeComps.Add(runeTemplate);
        }

        SpellRune_buttom_relesed.Priority = 0;

    }

    [SerializeField]
    private GridLayoutGroup archSpellGrid;

    [SerializeField]
    private SpellCompositionButton spellCompButtonPrefab;

    [SerializeField]
    private SpellBookSpellButton spellButtonPrefab;

    [SerializeField]
    private SpellBookSpellRuneButton spellRuneButtonPrefab;

    [SerializeField]
    private GridLayoutGroup spellGrid;


    /// <summary>
    /// Every button and widget list below owns the clones it holds. Each rebuild destroys the
    /// GameObjects and then clears the list, so a list never refers to a destroyed button it still
    /// expects to use.
    /// </summary>
    private List<SpellBookSpellButton> spellButtons = new List<SpellBookSpellButton>();
    private List<SpellBookSpellButton> archSpellButtons = new List<SpellBookSpellButton>();

    private List<SpellBookSpellRuneButton> runesOnSpellList = new List<SpellBookSpellRuneButton>();
    private List<RuneCompUI> runeComps = new List<RuneCompUI>();
    private List<SpellBookRuneButton> runeButtons = new List<SpellBookRuneButton>();

    [SerializeField]
    internal GameObject spellsMenu;

    [SerializeField]
    internal GameObject runesMenu;

    [SerializeField]
    private Button spellsMenuButton;

    [SerializeField]
    private Button runesMenuButton;

    [SerializeField]
    internal PlayerUI ui;


    [SerializeField]
    internal Text SpellName;

    [SerializeField]
    internal Text DescriptionText;

    [SerializeField]
    internal FadeOut EnhanceDesc;

    private bool unloadingScene;
    private List<Spell> spellList;
    private List<ArchSpellItem> archSpellList;

    /// <summary>
    /// Set to true by EditSpell when at least one unlocked rune fits the spell in the edited bar
    /// slot.
    /// </summary>
    internal bool FittingRunes = false;

    /// <summary>
    /// The spell bar slot being edited. Values 0 to 3 are regular spells and 4 is the arch spell.
    /// EditSpell and Update treat 4 specially.
    /// </summary>
    internal int CurrentlyEditingSpell;

    internal int SpellPointsNeededForLevel;

    



    #region Event Functions

    /// <summary>
    /// Registers this controller with the GameManager singleton, then hides itself until something
    /// activates it. The two component lookups must happen here because later methods use array and
    /// runesOnSpell without checking them.
    /// </summary>
    private void Awake()
    {
        UnitySingleton<GameManager>.Instance.SpellbookController = this;
        gameObject.SetActive(false);
        runesOnSpell = runeCompGroup.GetComponent<ButtonListHorizontal>();
        array = GetComponent<Button2DArray>();
    }

    /// <summary>
    /// Opening the book. Leftovers from any earlier session are destroyed first so buttons never
    /// stack up. The spells tab is then built from the current unlock state, and slot 0 is selected
    /// for editing.
    /// </summary>
    private void OnEnable()
    {
        for(int i = 0; i < runeComps.Count;i++)
        {
            Destroy(runeComps[i].gameObject);
        }
        runeComps.Clear();
        for (int i = 0; i < spellButtons.Count; i++)
        {
            Destroy(spellButtons[i].gameObject);
        }
        spellButtons.Clear();
        for (int i = 0; i < archSpellButtons.Count; i++)
        {
            Destroy(archSpellButtons[i].gameObject);
        }
        archSpellButtons.Clear();

        for (int i = 0; i < runeButtons.Count; i++)
        {
            Destroy(runeButtons[i].gameObject);
        }

        runeButtons.Clear();

        // Records which cursor indicator was showing as the book opened, so CloseSpellbook can
        // bring it back.
        if (GameManager.Cursor.CursorProjSim != null)
        {
            projIndicatorActive = GameManager.Cursor.CursorProjSim.gameObject.activeSelf;

        }
        if (GameManager.Cursor.CursorStrikeTrapSim != null)
        {
            strikeIndicatprActive = GameManager.Cursor.CursorStrikeTrapSim.gameObject.activeSelf;
        }

        UnityObjectPool.DespawnAll();

        currentlySelected = null;

        // Paired with the unsubscribe in OnDisable, so each open adds exactly one handler.
        PlayerActions.Instance.ReadingControllerInput += ChangeController;


        // Spell bar icons start at half opacity in the spells tab. ShowRunesMenu raises them to
        // full.
        for (int i = 0; i < ui.spellBarItems.Count; i++)
        {
            Color c = ui.spellBarItems[i].spellImageRef.color;
            c.a = 0.5f;
            ui.spellBarItems[i].spellImageRef.color = c;
        }

        for (int i = 0; i < ui.spellBarItems.Count; i++)
        {
            ui.spellBarItems[i].ButtonEnabled(true);
        }

        GameManager.Player.ZeroSetCds();

       

        spellbook.SetActive(true);

        // All three lists are rebuilt from static data on every open, so unlocks made while the
        // book was closed show up.
        runes = GameManager.StaticData.Runes.Where(r => r.Unlocked).ToList();
       
        spellList = GameManager.StaticData.Spells.Where(s => s.Unlocked).ToList();

        archSpellList = GameManager.StaticData.ArchSpells.Where(a => a.Unlocked).ToList();

        // NewYPos is turned on only while the arch spell buttons are cloned, then turned off
        // again. The spell buttons cloned later start without it.
        AddToButtonContainer button_relesed = spellButtonPrefab.GetComponent<AddToButtonContainer>();
        button_relesed.container = array;
        button_relesed.NewYPos = true;
        for (int i = 0; i < archSpellList.Count; i++)
        {
            if(archSpellList[i] != SpellbarManager.Instance.SpellBar.ActiveArchSpell)
            {
                // Arch spell priorities follow all regular spell priorities. Example: with 3
                // unlocked spells, arch spells at indices 0 and 1 get 3 and 4, unless one is the
                // active arch spell and is skipped.
                button_relesed.Priority = i + spellList.Count;
                SpellBookSpellButton spellButton = Instantiate(spellButtonPrefab, archSpellGrid.transform);
                spellButton.Init(this, null, archSpellList[i]);
                spellButton.transform.localScale = new Vector3(1, 1, 1);
                archSpellButtons.Add(spellButton);
            }         
        }
        button_relesed.NewYPos = false;
        button_relesed.Priority = 0;

        // Spell buttons are built after the arch spell buttons. EditSpell(0) then sets the tab
        // labels for the first slot.
        UpdateSpellComps(true);
        CurrentlyEditingSpell = 0;
        EditSpell(0);

        
    }

    /// <summary>
    /// Handler for PlayerActions.ReadingControllerInput. When the argument is true, it shows the
    /// controller prompts and rebuilds the open tab so the navigation grid is filled again. When
    /// false, it shows the drag-and-drop prompts.
    /// </summary>
    private void ChangeController(bool obj)
    {
        runeName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneEmpty];
        if (obj)
        {
            SpellName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell];

            DescriptionText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellSelectionController];

            runeDescription.text = LocalizationKit.Instance[TextMarker.SpellbookRuneSelectionController];
            

            // The navigation grid is emptied before a rebuild, because rebuilt buttons register
            // into it again.
            array.Clear();

            if (spellsMenu.activeSelf)
            {
                SetupSpellsMenu();
                return;
            }
            else if (runesMenu.activeSelf)
            {
                // Disables the runes-on-spell part of the grid and reopens the active YIsDown
                // object. The rune buttons for the current spell are then rebuilt, but only when a
                // spell is selected.
                array.runesOnSpellRef.enabled = false;

                if (currentlySelected != null)
                {
                    if (YIsDown.Active != null)
                    {
                        YIsDown.Active.gameObject.SetActive(true);
                    }
                    CurrentlySelectedWorkings(currentlySelected);
                }

                
                return;
            }
        }
        else
        {
            SpellName.text = LocalizationKit.Instance[TextMarker.SpellbookSpellDragAndDrop];
            DescriptionText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellDragAndDropDescription];
            runeDescription.text = LocalizationKit.Instance[TextMarker.SpellbookRuneDragAndDropDescription];
            if(runesMenu.activeSelf)
            {
                
                for (int i = 0; i < ui.spellBarItems.Count; i++)
                {
                    // The spell bar item whose target index is 4 is never brightened here, in
                    // ShowRunesMenu or in ShowSpellMenu.
                    if(ui.spellBarItems[i].TargetSpellbarIndex != 4)
                    {
                        Color c = ui.spellBarItems[i].spellImageRef.color;
                        c.a = 1;
                        ui.spellBarItems[i].spellImageRef.color = c;
                    }
                    
                }
                

                
            }
        }
    }

    /// <summary>
    /// Destroys all four button lists and rebuilds the spells tab: arch spells other than the
    /// active one, then spells not already on the bar. It uses the same priority rules as OnEnable,
    /// and it leaves every rune view empty.
    /// </summary>
    private void SetupSpellsMenu()
    {
        for (int i = 0; i < runeComps.Count; i++)
        {
            Destroy(runeComps[i].gameObject);
        }
        runeComps.Clear();
        for (int i = 0; i < spellButtons.Count; i++)
        {
            Destroy(spellButtons[i].gameObject);
        }
        spellButtons.Clear();
        for (int i = 0; i < archSpellButtons.Count; i++)
        {
            Destroy(archSpellButtons[i].gameObject);
        }
        archSpellButtons.Clear();

        for (int i = 0; i < runeButtons.Count; i++)
        {
            Destroy(runeButtons[i].gameObject);
        }

        runeButtons.Clear();

        AddToButtonContainer appaunt = spellButtonPrefab.GetComponent<AddToButtonContainer>();
        appaunt.container = array;
        appaunt.NewYPos = true;
        for (int i = 0; i < archSpellList.Count; i++)
        {
            if (archSpellList[i] != SpellbarManager.Instance.SpellBar.ActiveArchSpell)
            {
                appaunt.Priority = (i) + spellList.Count;
                SpellBookSpellButton spellButton = Instantiate(spellButtonPrefab, archSpellGrid.transform);
                spellButton.Init(this, null, archSpellList[i]);
                spellButton.transform.localScale = new Vector3(1, 1, 1);
                archSpellButtons.Add(spellButton);
            }
        }

        appaunt.NewYPos = false;

        appaunt.Priority = 0;

        

       
        // A spell already in an ActiveSpells entry gets no button, so only spells that can still
        // be placed are listed.
        for (int i = 0; i < spellList.Count; i++)
        {
            if (!SpellbarManager.Instance.SpellBar.ActiveSpells.Any((SpellComposition sc) => { return sc.Spell == spellList[i]; }))
            {
                appaunt.Priority = i;
                SpellBookSpellButton spellButton = Instantiate(spellButtonPrefab, spellGrid.transform);
                spellButton.Init(this, spellList[i], null);
                spellButton.transform.localScale = new Vector3(1, 1, 1);
                spellButtons.Add(spellButton);
            }
        }

        appaunt.Priority = 0;

    }

    /// <summary>
    /// Removes the handler added in OnEnable so input events stop reaching a closed book.
    /// </summary>
    private void OnDisable()
    {
        PlayerActions.Instance.ReadingControllerInput -= ChangeController;
        




    }

    /// <summary>
    /// The argument is an index into ActiveSpells. It builds the rune text from that bar entry,
    /// listing each distinct rune ID's description once, in order of first appearance.
    /// </summary>
    public void NewRuneForText(int spellElement)
    {
        runeName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneEffects];

        string description = "";

        List<string> runeIDs = new List<string>();

        ReadOnlyCollection<Rune> container = SpellbarManager.Instance.SpellBar.ActiveSpells[spellElement].Runes;
        for (int i = 0; i < container.Count; i++)
        {
            if (container[i] != null)
            {
                // Example: runes [A, A, null, B]. The first A has count 2 and is not recorded yet,
                // so it is added. The second A is skipped as already recorded, the null is
                // skipped, and B has count 1 and is added. The result is A's text and then B's,
                // each followed by a newline.
                if ( container.Where(c => c != null && c.ID == container[i].ID).Count() == 1)
                {
                    description += container[i].Description + "\n";
                    runeIDs.Add(container[i].ID);
                }
                else if (!runeIDs.Contains(container[i].ID))
                {
                    runeIDs.Add(container[i].ID);
                    description += container[i].Description + "\n";
                }
                
            }

        }

        runeDescription.text = description;
    }

    /// <summary>
    /// Switches the edited bar slot. Slots below 4 set up spell-editing labels, slot 4 shows the
    /// arch spell, and any higher slot is only recorded. The slot is stored last, so the first
    /// check can still see the previous value.
    /// </summary>
    public void EditSpell(int slot)
    {
        // Slot 4 destroys the spell buttons. Leaving it for a regular slot has to rebuild them, or
        // the spells tab would stay empty.
        if (CurrentlyEditingSpell == 4 && slot < 4)
        {
            AddToButtonContainer appaunt = spellButtonPrefab.GetComponent<AddToButtonContainer>();
            appaunt.container = array;
            for (int i = 0; i < spellList.Count; i++)
            {
                if (!SpellbarManager.Instance.SpellBar.ActiveSpells.Any((SpellComposition sc) => { return sc.Spell == spellList[i]; }))
                {
                    appaunt.Priority = i;
                    SpellBookSpellButton spellButton = Instantiate(spellButtonPrefab, spellGrid.transform);
                    spellButton.Init(this, spellList[i], null);
                    spellButton.transform.localScale = new Vector3(1, 1, 1);
                    spellButtons.Add(spellButton);
                }
            }
            appaunt.Priority = 0;
        }

        if (slot < 4)
        {
            // A regular slot requires slot to be less than ActiveSpells.Count, because ElementAt
            // throws otherwise. The fit test is the same one CurrentlySelectedWorkings uses for
            // rune buttons.
            List<Rune> runesFromFile = GameManager.StaticData.Runes.Where(r => r.Unlocked).ToList();

            SpellType type = SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(slot).Spell.Type;
            SpellElement element = SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(slot).Spell.Element;
            SpellElement secondElement = SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(slot).Spell.SecondElement;

            for (int i = 0; i < runesFromFile.Count; i++)
            {

                if (runesFromFile[i].RequiredType == type || runesFromFile[i].RequiredElement == element
                    || (runesFromFile[i].RequiredElement == secondElement && secondElement != SpellElement.None))
                {
                    FittingRunes = true;
                    break;
                }
            }
            for (int i = 0; i < runesOnSpellList.Count; i++)
            {
                Destroy(runesOnSpellList[i].gameObject);
            }

            runesOnSpellList.Clear();

            // The headline and description depend on whether the last input came from a gamepad.
            SpellName.text = PlayerActions.Instance.InputCameFromGamePad ? 
                LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell] :LocalizationKit.Instance[TextMarker.SpellbookSpellDragAndDrop];

            DescriptionText.text = PlayerActions.Instance.InputCameFromGamePad ?
                LocalizationKit.Instance[TextMarker.SpellbookSpellSelectionController] : LocalizationKit.Instance[TextMarker.SpellbookSpellDragAndDropDescription];
        }
        else if(slot == 4)
        {
            for (int i = 0; i < runesOnSpellList.Count; i++)
            {
                Destroy(runesOnSpellList[i].gameObject);
            }

            runesOnSpellList.Clear();
            // The arch spell path reads ActiveArchSpell directly, so it requires one to be set.
            SpellName.text = SpellbarManager.Instance.SpellBar.ActiveArchSpell.ItemName;

            DescriptionText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellDescription] + 
                SpellbarManager.Instance.SpellBar.ActiveArchSpell.Description;
            
                for (int i = 0; i < spellButtons.Count; i++)
                {
                    Destroy(spellButtons[i].gameObject);
                }

                spellButtons.Clear();

        }

        CurrentlyEditingSpell = slot;
    }

    /// <summary>
    /// Counts down the delay set by ShowSpellMenu, then handles return and the number-key
    /// shortcuts.
    /// </summary>
    private void Update()
    {
        // Unscaled time keeps the countdown running even when the game's time scale is zero. It
        // stops just below zero.
        if (upgradeDelay >= 0)
        {
            upgradeDelay -= Time.unscaledDeltaTime;
        }
         
        // Return goes back from the runes tab to the spells tab only for keyboard or mouse input,
        // and only while RunStop is false. Every other return press, including any from a gamepad,
        // closes the book.
        if (!PlayerActions.Instance.InputCameFromGamePad && runesMenu.activeSelf &&
             (PlayerActions.Instance.InputDown(ControlActions.MenuReturn,PlayerActions.Instance.CurrentPriority,true,0.01f)) && !agent.RunStop)
        {
            ShowSpellMenu();
        }
        else if (PlayerActions.Instance.InputDown(ControlActions.MenuReturn, PlayerActions.Instance.CurrentPriority, true, 0.01f))
        {
            spellbarSpellBookUI.DisableFromButton();
            runesOnSpell.DisableFromButton();
            CloseSpellbook();
            array.rightBumberUI.SetActive(true);
            array.leftBumberUI.SetActive(false);
        }

        // RunStop is true while the spells tab is showing, because ShowSpellMenu sets it and
        // ShowRunesMenu clears it. So the number keys pick bar slots there and rune slots in the
        // runes tab.
        if (agent.RunStop)
        {
            // Keys 2 to 4 work only if the bar has that many spells, and key 5 only if an arch
            // spell is set. Key 1 is never gated, and the first matching key ends the frame's
            // handling.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                EditSpell(0);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2)
                && SpellbarManager.Instance.SpellBar.ActiveSpells.Count > 1)
            {
                EditSpell(1);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3)
                && SpellbarManager.Instance.SpellBar.ActiveSpells.Count > 2)
            {
                EditSpell(2);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4)
                && SpellbarManager.Instance.SpellBar.ActiveSpells.Count > 3)
            {
                EditSpell(3);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha5) && SpellbarManager.Instance.SpellBar.ActiveArchSpell)
            {
                EditSpell(4);
                return;
            }
        }

        else
        {
            // Rune keys 2 and 3 need the edited spell to allow at least that many runes, and key 4
            // needs exactly four. The index check comes first so ElementAt is never reached while
            // the arch slot is being edited.
            if (Input.GetKeyDown(KeyCode.Alpha1))
            {
                EditRune(0);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha2) && CurrentlyEditingSpell < SpellbarManager.Instance.SpellBar.ActiveSpells.Count && SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(CurrentlyEditingSpell).Spell.AmountOfRunesAllowed() >= 2)
            {
                EditRune(1);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha3) && CurrentlyEditingSpell < SpellbarManager.Instance.SpellBar.ActiveSpells.Count && SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(CurrentlyEditingSpell).Spell.AmountOfRunesAllowed() >= 3)
            {
                EditRune(2);
                return;
            }
            else if (Input.GetKeyDown(KeyCode.Alpha4) && CurrentlyEditingSpell < SpellbarManager.Instance.SpellBar.ActiveSpells.Count && SpellbarManager.Instance.SpellBar.ActiveSpells.ElementAt(CurrentlyEditingSpell).Spell.AmountOfRunesAllowed() == 4)
            {
                EditRune(3);
                return;
            }
        }


    }

    #endregion



    /// <summary>
    /// Rebuilds only the regular spell buttons, leaving out spells already on the bar. Priority is
    /// the index in spellList. Callers after a bar change use this to refresh the list.
    /// </summary>
    internal void UpdateSpellComps(bool useFade)
    {
        
        for (int i = 0; i < spellButtons.Count; i++)
        {
            Destroy(spellButtons[i].gameObject);
        }

        spellButtons.Clear();

        AddToButtonContainer appaunt = spellButtonPrefab.GetComponent<AddToButtonContainer>();
        appaunt.container = array;

        for (int i = 0; i < spellList.Count; i++)
        {
            if (!SpellbarManager.Instance.SpellBar.ActiveSpells.Any((SpellComposition sc) => { return sc.Spell == spellList[i]; }))
            {
                appaunt.Priority = i;
                SpellBookSpellButton spellButton = Instantiate(spellButtonPrefab, spellGrid.transform);
                spellButton.Init(this, spellList[i], null);
                spellButton.transform.localScale = new Vector3(1, 1, 1);
                spellButtons.Add(spellButton);
            }
        }
    }

    /// <summary>
    /// Closing the book. The steps put the spells tab back, disable the bar buttons, destroy every
    /// generated button, save, hide the screen and restore the cursor indicator recorded in
    /// OnEnable.
    /// </summary>
    public void CloseSpellbook()
    {
        currentlySelected = null;
        
        


        // Switching to the spells tab first means the next open starts there with RunStop set.
        // Anything it touches is destroyed by the loops that follow.
        ShowSpellMenu();

        if (SpellbarManager.Instance.SpellBar.HasArchSpell)
        {
            GameManager.Player.PlayerUI.SetArchSpellCooldown();
        }

        for (int i = 0; i < ui.spellBarItems.Count; i++)
        {
            ui.spellBarItems[i].ButtonEnabled(false);
        }

        for (int i = 0; i < runeComps.Count; i++)
        {
            Destroy(runeComps[i].gameObject);
        }
        runeComps.Clear();
        for (int i = 0; i < spellButtons.Count; i++)
        {
            Destroy(spellButtons[i].gameObject);
        }
        spellButtons.Clear();
        for (int i = 0; i < archSpellButtons.Count; i++)
        {
            Destroy(archSpellButtons[i].gameObject);
        }
        archSpellButtons.Clear();

        for (int i = 0; i < runeButtons.Count; i++)
        {
            Destroy(runeButtons[i].gameObject);
        }

        runeButtons.Clear();

        // Saving happens before the object is deactivated. Deactivating it fires OnDisable, which
        // removes the input handler.
        RSingletonSO<SaveManager>.Instance.StartSave();
        gameObject.SetActive(false);

       
        spellbook.SetActive(false);

        

        UnitySingleton<GameManager>.Instance.pauseCanvas.CloseSpellBook();

        // At most one indicator is restored. If both had been active, only the projectile one
        // comes back.
        if (projIndicatorActive)
        {
            projIndicatorActive = false;
            if (GameManager.Cursor.CursorProjSim != null)
            {
                GameManager.Cursor.CursorProjSim.gameObject.SetActive(true);
            }
        }
        else if (strikeIndicatprActive)
        {
            strikeIndicatprActive = false;
            if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(true);
            }
        }
        
    }

    /// <summary>
    /// Switches to the runes tab unless it is already open. It swaps the tab sprites and button
    /// sizes, brightens the bar icons and clears the selection. RunStop is set false, which makes
    /// Update use rune-slot keys.
    /// </summary>
    public void ShowRunesMenu()
    {
        if (runesMenu.activeSelf)
        {
            return;
        }
        if(PlayerActions.Instance.InputCameFromGamePad)
        {
            array.rightBumberUI.SetActive(false);
            array.leftBumberUI.SetActive(true);
        }

        spellsMenuButton.interactable = true;
        runesMenuButton.interactable = false;

        // Sprites 2 to 4 are the runes-tab-open look, and ShowSpellMenu uses 0, 1 and 5. The text
        // offsets nudge the labels to fit the new sprite sizes.
        spellsMenuImage.sprite = buttonImages[3];
        spellsMenuImage.rectTransform.sizeDelta = new Vector2(40, 21);
        spellsMenuImage.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(-2.94f, 2.12f);
        spellsMenuImage.GetComponent<Button>().spriteState = new SpriteState()
        {
            highlightedSprite = buttonImages[4]
        };


        runesMenuImage.sprite = buttonImages[2];
        runesMenuImage.rectTransform.sizeDelta = new Vector2(40, 21);
        runesMenuImage.GetComponent<Button>().spriteState = new SpriteState()
        {
            highlightedSprite = null
        };
        runesMenuImage.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(-2.6f, 1.43f);

        for (int i = 0; i < ui.spellBarItems.Count; i++)
        {
            if (ui.spellBarItems[i].TargetSpellbarIndex != 4)
            {
                Color c = ui.spellBarItems[i].spellImageRef.color;
                c.a = 1;
                ui.spellBarItems[i].spellImageRef.color = c;
            }
        }

        // The selection is cleared through the field, not the property, so no rune view is built.
        // The player has to pick a spell again.
        currentlySelected = null;

        agent.RunStop = false;

        spellsMenu.SetActive(false);

        runesMenu.SetActive(true);

        EditRune(CurrentlyEditingRune);
    }

    /// <summary>
    /// The same switch as the overload above. It also reports through the ref flag whether the tab
    /// actually changed, which is false when it was already open.
    /// </summary>
    public void ShowRunesMenu(ref bool succesful)
    {
        if (runesMenu.activeSelf)
        {
            succesful = false;
            return;
        }
        if (PlayerActions.Instance.InputCameFromGamePad)
        {
            array.rightBumberUI.SetActive(false);
            array.leftBumberUI.SetActive(true);
        }
        spellsMenuButton.interactable = true;
        runesMenuButton.interactable = false;

        spellsMenuImage.sprite = buttonImages[3];
        spellsMenuImage.rectTransform.sizeDelta = new Vector2(40, 21);
        spellsMenuImage.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(-2.94f, 2.12f);
        spellsMenuImage.GetComponent<Button>().spriteState = new SpriteState()
        {
            highlightedSprite = buttonImages[4]
        };


        runesMenuImage.sprite = buttonImages[2];
        runesMenuImage.rectTransform.sizeDelta = new Vector2(40, 21);
        runesMenuImage.GetComponent<Button>().spriteState = new SpriteState()
        {
            highlightedSprite = null
        };
        runesMenuImage.GetComponentInChildren<Text>().rectTransform.localPosition = new Vector3(-2.6f, 1.43f);

        for (int i = 0; i < ui.spellBarItems.Count; i++)
        {
            if (ui.spellBarItems[i].TargetSpellbarIndex != 4)
            {
                Color c = ui.spellBarItems[i].spellImageRef.color;
                c.a = 1;
                ui.spellBarItems[i].spellImageRef.color = c;
            }
        }

        currentlySelected = null;

        agent.RunStop = false;

        spellsMenu.SetActive(false);

        runesMenu.SetActive(true);

        EditRune(CurrentlyEditingRune);
        succesful = true;
    }

    /// <summary>
    /// The rune slot passed to EditRune when the runes tab opens.
    /// </summary>
    internal int CurrentlyEditingRune;

    /// <summary>
    /// Shows the "select a spell" prompts when no spell is selected. With a selection it leaves the
    /// labels alone.
    /// </summary>
    public void EditRune(int slot)
    {
        
        if(currentlySelected == null)
        {
            runeName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell];
            runeDescription.text = LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpellDesc];
        }
        

    }

    /// <summary>
    /// Switches to the spells tab unless it is already open. It restores the tab art, dims the bar
    /// icons, sets RunStop and destroys the rune view. EditSpell then refreshes the labels for the
    /// current slot.
    /// </summary>
    public void ShowSpellMenu()
    {
        if (spellsMenu.activeSelf)
        {
            return;
        }

        if (PlayerActions.Instance.InputCameFromGamePad)
        {
            array.rightBumberUI.SetActive(true);
            array.leftBumberUI.SetActive(false);
        }
        
        spellsMenuButton.interactable = false;
        runesMenuButton.interactable = true;

        spellsMenuImage.sprite = buttonImages[5];
        spellsMenuImage.rectTransform.sizeDelta = new Vector2(40, 25);
        spellsMenuImage.GetComponent<Button>().spriteState = new SpriteState()
        {
            highlightedSprite = null
        };

        runesMenuImage.sprite = buttonImages[0];
        runesMenuImage.rectTransform.sizeDelta = new Vector2(40, 18);
        runesMenuImage.GetComponent<Button>().spriteState = new SpriteState()
        {
            highlightedSprite = buttonImages[1]
        };
        

        for (int i = 0; i < ui.spellBarItems.Count; i++)
        {
            if(ui.spellBarItems[i].TargetSpellbarIndex != 4)
            {
                Color c = ui.spellBarItems[i].spellImageRef.color;
                c.a = 0.5f;
                ui.spellBarItems[i].spellImageRef.color = c;
                // Highlights from rune editing are hidden along with the dimming, except on the
                // item with target index 4.
                ui.spellBarItems[i].selectedHighlightImage.enabled = false;
            }
            
        }

        currentlySelected = null;

        agent.RunStop = true;

        for (int i = 0; i < runeComps.Count; i++)
        {
            if (runeComps[i] != null && runeComps[i].gameObject != null)
                Destroy(runeComps[i].gameObject);
        }

        runeComps.Clear();

        for (int i = 0; i < runeButtons.Count; i++)
        {
            if (runeButtons[i] != null && runeButtons[i].gameObject != null)
                Destroy(runeButtons[i].gameObject);
        }

        runeButtons.Clear();

        // Calling EditSpell with the current slot rewrites the labels for that slot. It does not
        // run EditSpell's rebuild for leaving slot 4, because the slot does not change.
        EditSpell(CurrentlyEditingSpell);


        
        

        runesMenu.SetActive(false);

        spellsMenu.SetActive(true);

        // Starts a 0.3-second countdown in unscaled time, which Update decrements.
        upgradeDelay = 0.3f;
    }


    [SerializeField]
    private ButtonListHorizontal spellbarSpellBookUI;

    /// <summary>
    /// Seconds remaining after the spells tab opens, counted down in Update.
    /// </summary>
    private float upgradeDelay;

    [SerializeField]
    private GridLayoutGroup runeGrid;

    [SerializeField]
    private SpellBookRuneButton runeButtonPrefab;

    [SerializeField]
    internal Text runeName;

    [SerializeField]
    internal Text runeDescription;

    [SerializeField]
    private GridLayoutGroup runeCompGroup;

    [SerializeField]
    private RuneCompUI runeCompPrefab;

    [SerializeField]
    private Text runesHeader;

    [SerializeField]
    private Text runesOnSpellText; 

    /// <summary>
    /// Fetched in Awake from runeCompGroup. It is the container the rune slot widgets register
    /// into, and Update calls DisableFromButton on it when the book closes.
    /// </summary>
    private ButtonListHorizontal runesOnSpell;

    internal SpellBookSpellButton DragAndDrop;

    internal bool CanChangeText;

    internal ArchSpellItem SelectedArchSpell;
}
