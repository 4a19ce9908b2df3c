/*
 * Drives one slot of the spell bar UI: Init binds the item to a bar index, where indices 0–3 wrap
 * a regular spell in a SpellSlot and index 4 wraps the arch spell in an ArchSpellSlot, and sets
 * the element icon. Selection callbacks fade the icon between alpha 1 and 0.5 and fill the rune or
 * spell menu text from the slot's spell. SelectSpell checks whether any unlocked rune fits the
 * spell and stores the answer in PlayerUI.SuccesfulInput, which ChangeSpell later reads. Update
 * lights the highlight when the player's selected spell index matches this item, and Init must run
 * before any other member because they all use the stored ui.
 */
using UnityEngine;

using System.Collections.Generic;
using System.Linq;
using UnityEngine.Serialization;
using UnityEngine.UI;

public class SpellBarItem : MonoBehaviour {

    [SerializeField]
    internal Image spellImageRef;

    [SerializeField]
    internal Image selectedHighlightImage;

    [SerializeField]
    private Image leftOfSelected;


    [SerializeField]
    private Image rightOfSelected;
    [SerializeField]
    private Image elementImage;
    [SerializeField]
    private List<Sprite> elementImages;

    [SerializeField]
    internal Button buttonForSpellSelect;

    [SerializeField]
    internal FadeIn FadeIn;

    /// <summary>
    /// Assigned only in Init; every handler dereferences it, so calling one before Init throws.
    /// </summary>
    private PlayerUI ui;
    internal SpellSlot MySlot;
    internal ArchSpellSlot ArchSlot;

    private ButtonListHorizontal listIAmIn;

    /// <summary>
    /// 0–3 address ActiveSpells, 4 addresses ActiveArchSpell; also compared against
    /// Player.SelectedSpell in Update.
    /// </summary>
    private int targetSpellbarIndex;
    public int TargetSpellbarIndex { get { return targetSpellbarIndex; } }
    public void Init(PlayerUI ui, int targetSpellbarIndex) {
        this.ui = ui;
        this.targetSpellbarIndex = targetSpellbarIndex;
        // Needs an AddToButtonContainer on this object whose container is a ButtonListHorizontal,
        // otherwise the cast throws; the list is later disabled by the change methods.
        listIAmIn = (ButtonListHorizontal)GetComponent<AddToButtonContainer>().container;
        transform.localPosition = Vector3.zero;

        // Any index above 4 gets neither a slot component nor an icon.
        if(targetSpellbarIndex <= 3) {
            spellImageRef.gameObject.AddComponent<SpellSlot>().Init(GameManager.Instance.SpellbookController, SpellbarManager.Instance.SpellBar.ActiveSpells[targetSpellbarIndex].Spell);
            // Elements without a case, such as None, leave the sprite as set in the prefab.
            switch(SpellbarManager.Instance.SpellBar.ActiveSpells[targetSpellbarIndex].Spell.Element) {
                case SpellElement.Arcane:
                    elementImage.sprite = elementImages[0];
                    break;
                case SpellElement.Blood:
                    elementImage.sprite = elementImages[1];
                    break;                
                case SpellElement.Earth:
                    elementImage.sprite = elementImages[3];
                    break;
                case SpellElement.Fire:
                    elementImage.sprite = elementImages[4];
                    break;
                case SpellElement.Frost:
                    elementImage.sprite = elementImages[5];
                    break;
                case SpellElement.Light:
                    elementImage.sprite = elementImages[6];
                    break;
            }            
        }
        else if (targetSpellbarIndex == 4) {
            spellImageRef.gameObject.AddComponent<ArchSpellSlot>().Init(GameManager.Instance.SpellbookController, SpellbarManager.Instance.SpellBar.ActiveArchSpell);

            switch(SpellbarManager.Instance.SpellBar.ActiveArchSpell.Element) {
                case SpellElement.Arcane:
                    elementImage.sprite = elementImages[0];
                    break;
                case SpellElement.Blood:
                    elementImage.sprite = elementImages[1];
                    break;
                case SpellElement.Earth:
                    elementImage.sprite = elementImages[3];
                    break;
                case SpellElement.Fire:
                    elementImage.sprite = elementImages[4];
                    break;
                case SpellElement.Frost:
                    elementImage.sprite = elementImages[5];
                    break;
                case SpellElement.Light:
                    elementImage.sprite = elementImages[6];
                    break;
            }
        }
    }
    public void OnSelect() {
        // Both menus share the fade; OnDeselect sets the same alpha back to 0.5, so focus shows as
        // full opacity.
        if (ui.Controller.runesMenu.activeSelf || ui.Controller.spellsMenu.activeSelf) {
            Color colorChange = spellImageRef.color;
            colorChange.a = 1.0f;
            spellImageRef.color = colorChange;
        }


        if (ui.Controller.runesMenu.activeSelf && MySlot != null) {
            // Keeps the select-a-spell prompt on screen when this slot holds the first bar spell
            // and that prompt is showing; the fade above still applies.
            if (SpellbarManager.Instance.SpellBar.ActiveSpells[0].Spell == MySlot.spell && ui.Controller.runeName.text == LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell]) { return; }

            ui.Controller.runeName.text = MySlot.spell.ItemName;
            // Element, type and resource type are cast straight to TextMarker, so their enum
            // values must line up with the matching localization keys.
            ui.Controller.runeDescription.text = MySlot.spell.Description + "\n" + 
                LocalizationKit.Instance[TextMarker.SpellBookButtonPrimaryElement] + " - " + LocalizationKit.Instance[(TextMarker)MySlot.spell.Element];
            if(MySlot.spell.SecondElement != SpellElement.None) {
                ui.Controller.runeDescription.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverSecondElement] + " - " + LocalizationKit.Instance[(TextMarker)MySlot.spell.SecondElement];
            }

            string runeChanneltime = MySlot.spell.SpellPrefab.ChannelingTime.ToString();
            // Any language other than 0 swaps the decimal point for a comma, e.g. 1.5 becomes
            // "1,5".
            if(LocalizationKit.Instance.ChosenLanguage != 0) {
                runeChanneltime = runeChanneltime.Replace('.', ',');
            }
            ui.Controller.runeDescription.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverType] + " - " + LocalizationKit.Instance[(TextMarker)MySlot.spell.Type] + "\n"+
            LocalizationKit.Instance[TextMarker.SpellbookButtonHoverResourceCost] + " " + MySlot.spell.ResourceCost + " " + LocalizationKit.Instance[(TextMarker)MySlot.spell.ResourceType] + "\n"+
            LocalizationKit.Instance[TextMarker.SpellbookButtonHoverDamage] + " " + MySlot.spell.SpellPrefab.Damage +"\n"+
            LocalizationKit.Instance[TextMarker.SpellbookButtonHoverChannelingTime] + " " + runeChanneltime;
        }
        // MySlot takes priority; an arch slot shows only its name and plain description, without
        // the stat lines.
        if (ui.Controller.spellsMenu.activeSelf) {
            if (MySlot != null) {
                ui.Controller.SpellName.text = MySlot.spell.ItemName;
                ui.Controller.DescriptionText.text = MySlot.spell.Description + "\n" + 
                    LocalizationKit.Instance[TextMarker.SpellBookButtonPrimaryElement] + " - " + LocalizationKit.Instance[(TextMarker)MySlot.spell.Element];
                    if(MySlot.spell.SecondElement != SpellElement.None) {
                        ui.Controller.DescriptionText.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverSecondElement] + " - " + LocalizationKit.Instance[(TextMarker)MySlot.spell.SecondElement];
                    }

                    string channeltime = MySlot.spell.SpellPrefab.ChannelingTime.ToString();
                    if(LocalizationKit.Instance.ChosenLanguage != 0) {
                        channeltime = channeltime.Replace('.', ',');
                    }
                    ui.Controller.DescriptionText.text += "\n" + LocalizationKit.Instance[TextMarker.SpellbookButtonHoverType] + " - " + LocalizationKit.Instance[(TextMarker)MySlot.spell.Type] + "\n"+
                    LocalizationKit.Instance[TextMarker.SpellbookButtonHoverResourceCost] + " " + MySlot.spell.ResourceCost + " " + LocalizationKit.Instance[(TextMarker)MySlot.spell.ResourceType] + "\n"+
                    LocalizationKit.Instance[TextMarker.SpellbookButtonHoverDamage] + " " + MySlot.spell.SpellPrefab.Damage +"\n"+
                    LocalizationKit.Instance[TextMarker.SpellbookButtonHoverChannelingTime] + " " + channeltime;
            } else if (ArchSlot != null) {
                ui.Controller.SpellName.text = ArchSlot.spell.ItemName;
                ui.Controller.DescriptionText.text = ArchSlot.spell.Description;
            }
        }
    }
    public void OnDeselect() {

        if (ui.Controller.runesMenu.activeSelf || ui.Controller.spellsMenu.activeSelf) {
            Color colorChange = spellImageRef.color;
            colorChange.a = 0.5f;
            spellImageRef.color = colorChange;
        }

        if (ui.Controller.runesMenu.activeSelf && MySlot != null) {
            // Same guard as in OnSelect, so the prompt is not overwritten with the drag-and-drop
            // text.
            if(SpellbarManager.Instance.SpellBar.ActiveSpells[0].Spell == MySlot.spell && ui.Controller.runeName.text == LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell]) { return; }

            ui.Controller.runeName.text = LocalizationKit.Instance[TextMarker.SpellbookSpellDragAndDrop];
            ui.Controller.runeDescription.text = LocalizationKit.Instance[TextMarker.SpellbookRuneDragAndDropDescription];
        }
    }
    public void SelectSpell() {

        // Index 4 is excluded, and MySlot must be set because the rune query dereferences it.
        if (ui.Controller.runesMenu.activeSelf && targetSpellbarIndex < 4) {

            Button2DArray selectableArray = ui.Controller.array;

            // Check if it's possible to select an element
            GameManager.Player.PlayerUI.SuccesfulInput 
                = GameManager.StaticData.Runes.Where(r => r.Unlocked)
                .Where(r => r.RequiredElement == MySlot.spell.Element 
                    || r.RequiredElement == MySlot.spell.SecondElement
                    || r.RequiredType == MySlot.spell.Type).Count() > 0;

            // The outcome is kept in SuccesfulInput, which ChangeSpell reads to decide whether to
            // call MySlot.SelectSpell.
            if(GameManager.Player.PlayerUI.SuccesfulInput) {
                ui.Controller.DescriptionText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellSelectionController]; //"Select a rune to imbue onto your spell";
                ui.Controller.SpellName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell];// "Select a spell"
            } else {
                // No unlocked rune matches the spell's elements or type, so the selectable grid is
                // emptied.
                selectableArray.Clear();
            }
            //If the user has decided to select a spell, do this:
            if(GameManager.Player.PlayerUI.SuccesfulInput) {
                ui.Controller.DescriptionText.text = LocalizationKit.Instance[TextMarker.SpellbookSpellSelectionController]; //"Select a rune to imbue onto your spell";
                ui.Controller.SpellName.text = LocalizationKit.Instance[TextMarker.SpellbookRuneSelectSpell];         // "Select a spell"
            } else if(!GameManager.Player.PlayerUI.SuccesfulInput) {
                    ui.Controller.array.Clear();
                    // With no usable rune, the controller is pointed at this bar's spell directly.
                    ui.Controller.CurrentlySelected = SpellbarManager.Instance.SpellBar.ActiveSpells[targetSpellbarIndex].Spell;
                }
        } 
    }
    void Update() {
        // While paused the highlight keeps whatever state it had on the last unpaused frame.
        if (!GameManager.Instance.Paused && GameManager.Player != null) {
            selectedHighlightImage.enabled = (GameManager.Player.SelectedSpell == targetSpellbarIndex);
        }

        if (selectedHighlightImage.enabled) {
            // Each highlighted item writes itself here every frame; if two were lit at once,
            // whichever Update ran last would win.
            ui.SelectedImage = selectedHighlightImage;
        }
    }

    /// <summary>
    /// Both setters ignore a missing button instead of throwing.
    /// </summary>
    internal void ButtonEnabled(bool value) {
        if (buttonForSpellSelect != null) { buttonForSpellSelect.enabled = value; }
    }
    internal void ButtonInteractable(bool value) {
        if (buttonForSpellSelect != null) { buttonForSpellSelect.interactable = value; }
    }

    /// <summary>
    /// In the spells menu this swaps the spell through the slot and disables the container list so
    /// its navigation stops; outside it, a positive result from SelectSpell hands control to
    /// MySlot.SelectSpell.
    /// </summary>
    public void ChangeSpell() {
        if (ui.Controller != null && ui.Controller.spellsMenu.activeSelf) {
            MySlot.ChangeSpellController();
            // Skips the sound if the group is already playing, so rapid presses do not stack it.
            if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Rune_Equipped_1")) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Rune_Equipped_1");
            }
            listIAmIn.enabled = false;
        } else if (ui.Controller != null && GameManager.Player.PlayerUI.SuccesfulInput) {
            MySlot.SelectSpell();
        }
    }
    /// <summary>
    /// Arch version of ChangeSpell, acting only in the spells menu; it has no rune path.
    /// </summary>
    public void ChangeArchSpell() {
        if (ui.Controller != null && ui.Controller.spellsMenu.activeSelf) {
            ArchSlot.ChangeSpellController();
            if (!DarkTonic.MasterAudio.MasterAudio.IsSoundGroupPlaying("Rune_Equipped_1")) {
                DarkTonic.MasterAudio.MasterAudio.PlaySound("Rune_Equipped_1");
                // YIsDown.Active is hidden only when the sound actually starts, so a press while
                // the sound is still playing leaves it visible.
                YIsDown.Active.gameObject.SetActive(false);
            }
            listIAmIn.enabled = false;
        }
    }

}
