using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System;
using DarkTonic.MasterAudio;
using UnityEngine.Events;

// Requires this component to have a Interactable component present on the gameObject.
[DisallowMultipleComponent]
public class InteractDialogue : MonoBehaviour
{
    /// <summary>
    /// Only choses one sentance from list of possible sentences
    /// </summary>
    [SerializeField]
    private bool oneSentenceDialogues;

    /// <summary>
    /// The conversation the npc will have split up into lines
    /// </summary>
    [NonSerialized]
    private List<string> lines;

    /// <summary>
    /// Stores all and individual sentences
    /// </summary>
    [NonSerialized]
    private List<char[]> sentences;

    /// <summary>
    /// Action called after dialogue is done
    /// </summary>
    [SerializeField]
    internal UnityEvent OnDialogueDone = new UnityEvent();

    /// <summary>
    /// Delay between writing out each word
    /// </summary>
    [SerializeField]
    private float timeBetweenLetters = 0.05f;

    /// <summary>
    /// List of marked to be translated text, there are placeholders "{}" that need to be put in the current language text via {@link LocalizationKit}
    /// </summary>
    [SerializeField]
    private List<TextMarker> dialogues;

    /// <summary>
    /// the image of the npc speaking
    /// </summary>
    [SerializeField]
    internal Sprite npcImage;

    /// <summary>
    /// the background of the how the dialouge is presented such as a dialogue box or scroll
    /// </summary>
    [SerializeField]
    private DisplayType messageDisplayType;

    /// <summary>
    /// Used to change top and bottom Books
    /// </summary>
    [SerializeField]
    private Animator bookshelfAnimator;

    /// <summary>
    /// Used to Change the image of the NPC
    /// </summary>
    [SerializeField]
    [Tooltip("if check it will change image every second sentance if it a dialog between 2 people")]
    private bool ChangeImageEverySecondSetence;

    /// <summary>
    /// the image of the npc2 speaking
    /// </summary>
    [SerializeField]
    internal Sprite npcSecondImage;

    /// <summary>
    /// spell cast if needed
    /// </summary>
    [SerializeField]
    internal bool castSpell;

    /// <summary>
    /// spell cast if true
    /// </summary>
    [SerializeField]
    internal GameObject spellToCast;

    /// <summary>
    /// replaces some text with keyboard definitions
    /// </summary>
    [SerializeField]
    private TutorialTalk tutorialTalk;

    /// <summary>
    /// timer for each letter
    /// </summary>
    private float timer;

    /// <summary>
    /// priority for controls
    /// </summary>
    private int priority;

    /// <summary>
    /// sentence started
    /// </summary>
    private bool isStarted;

    /// <summary>
    /// key is held down;
    /// </summary>
    private bool isKeyDown;

    /// <summary>
    /// speech is being shown
    /// </summary>
    private bool showSpeech;

    /// <summary>
    /// the current sentence number
    /// </summary>
    private int sentenceLine;

    /// <summary>
    /// Only needed for advanced dialogue istance though flag is used to allow advance dialogue check not to start
    /// </summary>
    private bool chosenDialogue;

    /// <summary>
    /// text area for sentence
    /// </summary>
    private Text textForDialogue;

    /// <summary>
    /// the current letter of the sentance
    /// </summary>
    private int sentenceLetter;

    /// <summary>
    /// the interact these dialogues will be attached to
    /// </summary>
    private Interactable interactable;

    /// <summary>
    /// holds the dialogue UI references used to display the dialogue
    /// </summary>
    private InteractableMaster master;

    /// <summary>
    /// checks to see if next letter has been added and the need to forward another int in sentenceLetter
    /// </summary>
    private bool sentenceLetterChanged;

    /// <summary>
    /// Used to prevent the same sentence from happening twice in a row
    /// </summary>
    private TextMarker usedMarker;

    /// <summary>
    /// Set to true when NPC is talking
    /// </summary>
    internal bool Open;

    /// <summary>
    /// Property without reference dialogues
    /// </summary>
    public List<TextMarker> Dialogues
    {
        set
        {
            dialogues = value;
        }
    }

    /// <summary>
    /// Set up priority, master and interactable variables
    /// </summary>
    private void Awake()
    {
        // Priority needs to be unique
        priority = GetInstanceID();

        // The master must sit on the root of this hierarchy; otherwise master is null and display
        // setup fails.
        master = transform.root.GetComponent<InteractableMaster>();
        interactable = GetComponent<Interactable>();
        // Requires an Interactable on the same object; without one this line throws.
        interactable.Dialogue = this;
    }

    /// <summary>
    /// Lots going on here
    /// </summary>
    private void OnEnable()
    {
        // isStarted is false on the first enable at load, so movement and cursor are locked only
        // for real interactions afterwards.
        if (isStarted)
        {
            MasterAudio.StopBus("SFX");
            UnitySingleton<GameManager>.Instance.AllowMovement = false;

            if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                GameManager.Cursor.CursorStrikeTrapSim.transform.position = GameManager.Player.transform.position;
                GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(false);
            }
            else if (GameManager.Cursor.CursorProjSim != null)
            {
                GameManager.Cursor.CursorProjSim.gameObject.SetActive(false);
            }

            if (GameManager.Player != null)
            {
                if (GameManager.Player.PlayerUI != null)
                {
                    GameManager.Player.PlayerUI.SpellbarGroup.alpha = 0f;
                }
            }
        }

        // sets up the images of NPC or story scroll and TextUI for dialogue depending on User set DisplayType
        switch (messageDisplayType)
        {
            case DisplayType.DialogueBox:
                if (master.NPCTextImage != null)
                {
                    GameManager.Player.Stop();

                    showSpeech = true;
                    // Treating the key as held stops the same press that opened the dialogue from
                    // skipping the first sentence.
                    isKeyDown = true;
                    // The current input priority is saved and replaced by this instance's unique
                    // ID, so only this dialogue reads Interact until OnDisable restores it.
                    if (isStarted)
                    {
                        PlayerActions.Instance.OldPriority = PlayerActions.Instance.CurrentPriority;
                        PlayerActions.Instance.CurrentPriority = priority;
                    }

                    master.NPCTextImage.gameObject.SetActive(true);
                    master.NPCTextUI.gameObject.SetActive(true);

                    master.NPCPortImage.gameObject.SetActive(true);
                    master.NPCPortImage.sprite = npcImage; // Setup Image

                    textForDialogue = master.NPCTextUI;
                }
                break;

            case DisplayType.Scroll:
                if (master.ScrollImage != null)
                {
                    GameManager.Player.Stop();

                    showSpeech = true;
                    isKeyDown = true;
                    if (isStarted)
                    {
                        PlayerActions.Instance.OldPriority = PlayerActions.Instance.CurrentPriority;
                        PlayerActions.Instance.CurrentPriority = priority;
                    }

                    master.ScrollImage.gameObject.SetActive(true);
                    master.ScrollText.gameObject.SetActive(true);

                    textForDialogue = master.ScrollText;

                    // Randomize parameters
                    bool randomized = UnityEngine.Random.value >= 0.5f;
                    bookshelfAnimator.SetBool("UpperBook", randomized);

                    if (this.gameObject.CompareTag("RightShelf"))
                    {
                        bookshelfAnimator.SetTrigger("Right");
                    }
                    else if (this.gameObject.CompareTag("LeftShelf"))
                    {
                        bookshelfAnimator.SetTrigger("Left");
                    }
                }
                break;
        }

        timer = timeBetweenLetters; // Setup speed of writing
        lines = new List<string>();
        sentences = new List<char[]>();

        sentenceLetter = 0;
        sentenceLine = 0;

        // One-sentence mode needs at least one marker in dialogues, or Random.Range(0, 0) indexes
        // an empty list.
        if (oneSentenceDialogues)
        {
            if (dialogues.Count == 0 && usedMarker != TextMarker.None)
            {
                dialogues.Add(usedMarker);
                usedMarker = TextMarker.None;
            }

            TextMarker randomMarker = dialogues[UnityEngine.Random.Range(0, dialogues.Count)];
            // The chosen marker leaves the pool and the previous one returns, so the same line
            // never plays twice in a row.
            dialogues.Remove(randomMarker);

            lines.Add(ReplacePlaceholders(LocalizationKit.Instance[randomMarker]));

            // TextMarker.None means no line has been used yet, so nothing is returned to the pool
            // the first time.
            if (usedMarker != TextMarker.None)
            {
                dialogues.Add(usedMarker);
            }

            usedMarker = randomMarker;
        }
        else
        {
            for (int i = 0; i < dialogues.Count; i++)
            {
                lines.Add(ReplacePlaceholders(LocalizationKit.Instance[dialogues[i]]));
            }
        }

        for (int i = 0; i < lines.Count; i++)
        {
            sentences.Add(lines[i].ToCharArray());
        }

        Open = true;
    }

    /// <summary>
    /// start the interact
    /// </summary>
    private void Start()
    {
        // The component disables itself right after start, so it only runs when an interaction
        // enables it again.
        enabled = false;
        isStarted = true;
    }

    /// <summary>
    /// Tidy up some references that are being used to display the NPC talking
    /// </summary>
    private void OnDisable()
    {
        Open = false;
        chosenDialogue = false;

        if (!Singleton.IsApplicationClosing)
        {
            if (GameManager.Cursor.CursorStrikeTrapSim != null)
            {
                GameManager.Cursor.CursorStrikeTrapSim.gameObject.SetActive(true);
            }
            else if (GameManager.Cursor.CursorProjSim != null)
            {
                GameManager.Cursor.CursorProjSim.gameObject.SetActive(true);
            }

            if (GameManager.Player != null)
            {
                if (GameManager.Player.PlayerUI != null)
                {
                    // The spell bar is restored only if no immobility timer is still running.
                    if (GameManager.Player.ImmobileTimer <= 0)
                    {
                        GameManager.Player.PlayerUI.SpellbarGroup.alpha = 1f;
                    }
                }
            }

            UnitySingleton<GameManager>.Instance.AllowMovement = true;

            switch (messageDisplayType)
            {
                case DisplayType.DialogueBox:
                    if (master.NPCTextImage != null)
                    {
                        master.NPCTextImage.gameObject.SetActive(false);
                        master.NPCPortImage.gameObject.SetActive(false);
                        if (isStarted)
                        {
                            PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority;
                        }
                    }
                    break;

                case DisplayType.Scroll:
                    if (master.ScrollImage != null)
                    {
                        master.ScrollImage.gameObject.SetActive(false);
                        master.ScrollText.gameObject.SetActive(false);
                        if (isStarted)
                        {
                            PlayerActions.Instance.CurrentPriority = PlayerActions.Instance.OldPriority;
                        }
                        bookshelfAnimator.SetTrigger("Back");
                    }
                    break;
            }
        }

        // The indicator is shown again after a finished dialogue, which also re-enters the
        // interactable into the master's list.
        if (isStarted)
        {
            if (interactable != null && interactable.Indicator != null)
            {
                interactable.Indicator.Indicate();
            }
            if (tutorialTalk != null)
            {
                tutorialTalk.enabled = false;
            }
        }
    }

    /// <summary>
    /// Output the dialouges
    /// </summary>
    private void Update()
    {
        // The held flag clears once Interact is no longer down or held, so a new press is needed
        // to advance.
        if (!PlayerActions.Instance.InputDown(ControlActions.Interact, priority, false) || !PlayerActions.Instance.InputHeld(ControlActions.Interact, priority)) // checks to see if user has lifted key and the key is no longer being held down
        {
            isKeyDown = false;
        }

        // first check to see that there are dialogues
        if (sentences.Count > 0)
        {
            if (timer >= 0)
            {
                timer -= Time.deltaTime;
            }

            // Reveals one letter per timeBetweenLetters; at the default 0.05 s that is 20 letters
            // a second.
            if (timer <= 0)
            {
                timer = timeBetweenLetters;

                if (!MasterAudio.IsSoundGroupPlaying("Writing_Pen_Sound"))
                {
                    master.InteractIndication.gameObject.SetActive(false);
                    MasterAudio.PlaySound("Writing_Pen_Sound");
                }

                // Changes Sprite between first and Second Character if there is one
                if (ChangeImageEverySecondSetence == true)
                {
                    // Only lines 0, 2 and 4 use the first portrait; every other line, including 6
                    // and beyond, uses the second.
                    if (sentenceLine == 0 || sentenceLine == 2 || sentenceLine == 4)
                    {
                        master.NPCPortImage.sprite = npcImage;
                    }
                    else
                    {
                        master.NPCPortImage.sprite = npcSecondImage;
                    }
                }
                // The spell is spawned once, on the second line, and the flag is then cleared so
                // it does not spawn again.
                if (castSpell == true && sentenceLine == 1)
                {
                    GameObject newSpell = Instantiate(spellToCast);

                    newSpell.transform.position = transform.position + new Vector3(0.71f, -1.84f, 0f);
                    castSpell = false;
                }
                sentenceLetter++;

                if (sentences.Count > sentenceLine)
                {
                    if (sentenceLetter < sentences[sentenceLine].Length)
                    {
                        sentenceLetterChanged = true;
                    }
                    else // end of sentence
                    {
                        showSpeech = false;
                        MasterAudio.StopAllOfSound("Writing_Pen_Sound");
                        master.NPCNextImage.gameObject.SetActive(true);
                    }
                }
                else // end of conversation
                {
                    showSpeech = false;
                }
            }

            // Once every sentence has been advanced past, the dialogue clears the text, disables
            // itself and fires OnDialogueDone.
            if (sentences.Count <= sentenceLine) // End of dialogue would usually be add translation to outro of dialogue, set the total amount of time with placeholders
            {
                // Removes last sentence from screen
                textForDialogue.text = String.Empty;
                // ChangingScene is left true here; pickups and BandadeFixForDialogue reset it to
                // false.
                UnitySingleton<GameManager>.Instance.ChangingScene = true;
                // disable component
                enabled = false;
                MasterAudio.StopAllOfSound("Writing_Pen_Sound");
                if (OnDialogueDone != null)
                {
                    OnDialogueDone.Invoke();
                }
                // allow control actions to go up after .8 seconds
                PlayerActions.Instance.WaitForSeceonds = .8f;

                return;
            }

            // Moves to next sentences
            if (!showSpeech && sentenceLetter >= sentences[sentenceLine].Length && sentences.Count > sentenceLine
                && PlayerActions.Instance.InputDown(ControlActions.Interact, priority)
                && !isKeyDown)
            {
                // Removes last sentence from screen
                textForDialogue.text = String.Empty;
                master.NPCNextImage.gameObject.SetActive(false);

                // Set to first letter of sentence
                sentenceLetter = 0;

                // Start writing effect
                showSpeech = true;

                // Get Next Sentence
                sentenceLine++;
            }

            // Writing effect console
            else if (showSpeech && sentenceLetter < sentences[sentenceLine].Length && sentenceLine <= sentences.Count)
            {
                if (PlayerActions.Instance.InputDown(ControlActions.Interact, priority) && !isKeyDown) // Skip Writing of text and display current sentence
                {
                    showSpeech = false;
                    // Skipping shows the whole sentence at once and marks it finished, so the next
                    // press moves to the next line.
                    textForDialogue.text = new string(sentences[sentenceLine]);
                    sentenceLetter = sentences[sentenceLine].Length;
                    sentenceLetterChanged = false;
                }

                if (sentenceLetterChanged || textForDialogue.text.Length == 0)
                {
                    sentenceLetterChanged = false;

                    // the weird Length code is to prevent the skipping of first letter
                    if (textForDialogue.text.Length == 0 && sentenceLetter > 0)
                    {
                        textForDialogue.text += sentences[sentenceLine][0].ToString();
                    }

                    textForDialogue.text += sentences[sentenceLine][sentenceLetter].ToString();
                }
            }
        }
        else
        {
            // With no sentences, lines is empty too and there is nothing to show, so the dialogue
            // closes.
            enabled = false;
        }
    }

    /// <summary>
    /// fixes player movement during chests
    /// </summary>
    public void BandadeFixForDialogue()
    {
        // Undoes the ChangingScene flag and the movement constraints left behind by a dialogue
        // that ends in a chest.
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

    /// <summary>
    /// replaced with TextMarker from dialogues list with object input definitions for text
    /// </summary>
    /// <param name="text">the currently selected text marker strng</param>
    /// <returns></returns>
    private string ReplacePlaceholders(string text)
    {
        // Keyboard placeholders are swapped per layout, such as health on Q for Qwerty and A for
        // the other layout.
        if (LocalizationKit.Instance.SelctedKeyboard == KeyboardSelections.QWERTY)
        {
            return text.Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.WASDKeyBoard]).Replace("{PotionConsume}", LocalizationKit.Instance[TextMarker.PotionConsumeButtonsNonFrench]).Replace("{HealthConsume}", "Q").Replace("{ManaConsume}", "E");
        }
        else
        {
            return text.Replace("{KeyboardMovement}", LocalizationKit.Instance[TextMarker.ZQSDKeyboard]).Replace("{PotionConsume}", LocalizationKit.Instance[TextMarker.PotionConsumeButtonsFrench]).Replace("{HealthConsume}", "A").Replace("{ManaConsume}", "E");
        }
    }
}
