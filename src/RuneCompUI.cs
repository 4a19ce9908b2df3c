/*
 * Handles one rune slot of a spell on the spellbook screen. Init records the slot number, the
 * controller and the spell's position in the spell bar, then shows the rune's icon or an invisible
 * empty sprite. A rune is placed by dropping onto the slot with the mouse or by clicking it with a
 * gamepad, and it is removed by dragging a filled slot away. Each change writes the rune into the
 * active spell with SetRune and asks the controller to refresh its text. Enabling and disabling
 * add and remove the button in the controller's navigation list.
 */
using System;
using System.Linq;

using DarkTonic.MasterAudio;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button), typeof(Image))]
public class RuneCompUI : MonoBehaviour, IDropHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    [SerializeField]
    private Sprite unlocked = null;

    [SerializeField]
    private Rune rune = null;

    private int element;

    private Button button;

    private Image slotIcon;

    private Vector2 startPos;

    private int spellbarElement;

    private SpellbookController controller;

    private void Awake()
    {
        button = GetComponent<Button>();
        slotIcon = GetComponent<Image>();
    }

    private void OnEnable()
    {
        GameManager.Player.PlayerUI.spellbookSpellButtonsController.RunesOnSpellRefButtons.Add(button);
    }

    public void Init(int element, SpellbookController controller, Spell spell, Rune rune)
    {
        this.rune = rune;
        this.element = element;
        this.controller = controller;

        // Finds the spell's entry among the active spells and takes its index, which every later
        // SetRune call uses.
        spellbarElement = SpellbarManager.Instance.SpellBar.ActiveSpells.IndexOf(SpellbarManager.Instance.SpellBar.ActiveSpells.Find(s => s.Spell == spell));

        if (rune)
        {
            slotIcon.sprite = rune.Icon;
            controller.NewRuneForText(spellbarElement);
            Color col = slotIcon.color;
            col.a = 1f;
            slotIcon.color = col;
        }
        else
        {
            slotIcon.sprite = unlocked;
            Color col = slotIcon.color;
            col.a = 0f;
            slotIcon.color = col;
        }

        // Subscribes to input-source changes and applies the current source at once, so the click
        // handler matches the device in use.
        PlayerActions.Instance.ReadingControllerInput += InputChanged;
        InputChanged(PlayerActions.Instance.InputCameFromGamePad);
    }

    private void InputChanged(bool obj)
    {
        // Clicks place runes only with a gamepad; mouse users drop runes instead.
        if (obj == true)
        {
            button.onClick.AddListener(SelectedRune);
        }
        else
        {
            button.onClick.RemoveListener(SelectedRune);
        }

    }

    private void SelectedRune()
    {
        if (controller.SelectedRune)
        {
            // The equip sound is not restarted while it is still playing.
            if (!MasterAudio.IsSoundGroupPlaying("Rune_Equipped_1"))
            {
                MasterAudio.PlaySound("Rune_Equipped_1");
            }
            rune = controller.SelectedRune;
            slotIcon.sprite = rune.Icon;
            Color col = slotIcon.color;
            col.a = 1f;
            slotIcon.color = col;
            SpellbarManager.Instance.SpellBar.ActiveSpells[spellbarElement].SetRune(element, rune);
            // Counts this rune on the spell the controller has selected: runes Fire, Fire, empty,
            // empty give 2, so the enhanced text shows for 2.5 seconds.
            if (SpellbarManager.Instance.SpellBar.ActiveSpells.Find(s => s.Spell == controller.CurrentlySelected).Runes.Where(r => r == rune).Count() > 1)
            {
                FadeOut go = controller.EnhanceDesc;
                go.Timer = 2.5f;
                go.GetComponent<Text>().text = $"{rune.ItemName}: {LocalizationKit.Instance[TextMarker.EnhancedRune]}";
                go.gameObject.SetActive(true);
                go.enabled = true;
            }

            controller.NewRuneForText(spellbarElement);

            // Filling the spell with four identical runes unlocks the hidden achievement.
            if (SpellbarManager.Instance.SpellBar.ActiveSpells[spellbarElement].FourOfSameRune)
            {
                SteamAchievements.Instance.UnlockSteamAchievement("ACH_Hidden");
            }

        }
    }

    private void OnDisable()
    {
        // Skipped while the application closes, so the singletons are not touched then.
        if (!Singleton.IsApplicationClosing)
        {
            PlayerActions.Instance.ReadingControllerInput -= InputChanged;
            GameManager.Player.PlayerUI.spellbookSpellButtonsController.RunesOnSpellRefButtons.Remove(button);
        }
    }
    public void OnDrop(PointerEventData eventData)
    {
        // Places the controller's selected rune, not anything carried by the drag event.
        if (controller.SelectedRune)
        {
            rune = controller.SelectedRune;
            slotIcon.sprite = rune.Icon;
            Color col = slotIcon.color;
            col.a = 1f;
            slotIcon.color = col;
            SpellbarManager.Instance.SpellBar.ActiveSpells[spellbarElement].SetRune(element, rune);
            if (SpellbarManager.Instance.SpellBar.ActiveSpells.Find(s => s.Spell == controller.CurrentlySelected).Runes.Where(r => r == rune).Count() > 1)
            {
                FadeOut go = controller.EnhanceDesc;
                go.Timer = 2.5f;
                go.GetComponent<Text>().text = $"{rune.ItemName}: {LocalizationKit.Instance[TextMarker.EnhancedRune]}";
                go.gameObject.SetActive(true);
                go.enabled = true;
            }
            controller.NewRuneForText(spellbarElement);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        // Every drag end snaps the slot back and empties it, so a rune dragged out is removed
        // wherever it is released.
        transform.position = startPos;
        Color col = slotIcon.color;
        col.a = 0f;
        slotIcon.color = col;

        if (rune != null)
        {
            rune = null;
            slotIcon.sprite = unlocked;
            SpellbarManager.Instance.SpellBar.ActiveSpells[spellbarElement].SetRune(element, null);
            controller.NewRuneForText(spellbarElement);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Empty slots do not move when dragged.
        if (rune != null)
        {
            transform.position = eventData.position;
        }
    }

    public void OnBeginDrag(PointerEventData eventData)
    {
        startPos = transform.position;
    }

    public void PointerEnter()
    {
        // Hover shows the rune's name and description only for mouse input; Selected below does
        // the same for gamepad input.
        if (!PlayerActions.Instance.InputCameFromGamePad && controller != null && controller.runeName != null && controller.runesMenu.activeSelf && rune != null)
        {
            controller.runeName.text = rune.ItemName;
            controller.runeDescription.text = rune.Description;
        }
    }

    public void Selected()
    {
        if (PlayerActions.Instance.InputCameFromGamePad && controller.runesMenu.activeSelf && rune != null)
        {
            controller.runeName.text = rune.ItemName;
            controller.runeDescription.text = rune.Description;
        }
    }


}
