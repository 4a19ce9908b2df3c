/*
 * Types NPC dialogue out one letter at a time. Localized lines are fetched from the text markers
 * and kept as character arrays. Begin stores the UI references and typing speed; Write is then
 * called every frame. Write reveals one letter per interval, lets Interact either show the whole
 * line or move to the next one, and after the last line hides the box, releases the player and
 * invokes the challenge event. Begin must run before Write, because the text component is only
 * assigned there.
 */
using DarkTonic.MasterAudio;
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
[Serializable]
public class Dialogue
{
    [NonSerialized]
    private List<string> lines;
    [SerializeField]
    private TextMarker[] markers;
    public List<string> Lines { get => lines; set => lines = value; }
    [Space]
    [SerializeField]
    private UnityEvent challengeEvent = new UnityEvent();
    public UnityEvent ChallengeEvent { get => challengeEvent; set => challengeEvent = value; }

    private float timer;
    private bool isTalking;
    private Text npcTextUI;
    private Image dialougeBox;
    private Image npcImage;
    /// <summary>
    /// Index of the line being shown; reaching sentences.Count marks the end of the dialogue.
    /// </summary>
    internal int sentenceLine;
    /// <summary>
    /// Index of the next letter to reveal within the current line.
    /// </summary>
    private int sentenceLetter;
    private float timeBetweenLetters;

    private List<char[]> sentences = new List<char[]>();
    /// <summary>
    /// Set when the timer moves to a new letter, so the next Write appends that letter.
    /// </summary>
    private bool sentenceLetterChanged;
    private int priority;
    private bool unscaledTime;
    public bool IsKeyDown { get => showSpeech; set => showSpeech = value; }
    public bool ShowSpeech { get; set; }

    /// <summary>
    /// Rebuilds lines and sentences from the markers without touching the line, letter or timer
    /// state.
    /// </summary>
    public void Reset()
    {
        lines = new List<string>();
        sentences = new List<char[]>();
        for (int i = 0; i < markers.Length; i++)
        {
            lines.Add(LocalizationKit.Instance[markers[i]]);
        }
        for (int i = 0; i < lines.Count; i++)
        {
            sentences.Add(lines[i].ToCharArray());
        }
    }
    private bool showSpeech;
    public void Begin(int priority, Text npcTextUI, Image dialougeBox, Image npcImage, float timeBetweenLetters, bool isKeyDown, bool unscaledTime = false)
    {
        this.priority = priority;
        this.unscaledTime = unscaledTime;
        ShowSpeech = true;
        IsKeyDown = isKeyDown;

        // Lines already provided from outside are kept; they are only loaded from markers when
        // missing or empty.
        if (lines == null || lines.Count == 0)
        {
            lines = new List<string>();
            for (int i = 0; i < markers.Length; i++)
            {
                lines.Add(LocalizationKit.Instance[markers[i]]);
            }
        }
        // The UI references and timing are taken only while sentences is empty, so a later Begin
        // on an already loaded dialogue keeps the first text component.
        if (sentences.Count == 0)
        {
            this.npcTextUI = npcTextUI;
            if (dialougeBox != null)
            {
                this.dialougeBox = dialougeBox;
            }
            if (npcImage != null)
            {
                this.npcImage = npcImage;
            }
            this.timeBetweenLetters = timeBetweenLetters;
            timer = timeBetweenLetters;

            for (int i = 0; i < lines.Count; i++)
            {
                sentences.Add(lines[i].ToCharArray());
            }
        }
    }
    public void Write()
    {
        // IsKeyDown is cleared unless Interact is both reported down and held, so an Interact
        // press carried over from before can only skip or advance after it is released.
        if (!PlayerActions.Instance.InputDown(ControlActions.Interact, priority, false, 0.01f) || !PlayerActions.Instance.InputHeld(ControlActions.Interact, priority))
        {
            IsKeyDown = false;
        }
        if (sentences.Count > 0)
        {
            // Every line has been shown: the box is hidden, the indices are reset for the next
            // run, and the challenge event fires.
            if (sentences.Count <= sentenceLine)
            {
                npcTextUI.text = string.Empty;
                if (dialougeBox != null)
                {
                    dialougeBox.gameObject.SetActive(false);
                }
                ShowSpeech = false;
                sentenceLetter = 0;
                sentenceLine = 0;
                if (GameManager.Player)
                {
                    // Setting only FreezeRotation also clears any position freeze that was applied
                    // to the player.
                    GameManager.Player.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
                }
                if (challengeEvent != null)
                {
                    challengeEvent.Invoke();
                }
            }
            else
            {
                // The current line is fully shown, so a fresh Interact press clears the text and
                // moves on to the next line.
                if (!ShowSpeech && sentenceLetter >= sentences[sentenceLine].Length && sentences.Count > sentenceLine && PlayerActions.Instance.InputDown(ControlActions.Interact, priority, true, 0.01f) && !IsKeyDown)
                {
                    npcTextUI.text = string.Empty;
                    sentenceLetter = 0;
                    ShowSpeech = true;
                    sentenceLine++;
                }
                else
                {
                    if (ShowSpeech && sentenceLetter < sentences[sentenceLine].Length && sentenceLine <= sentences.Count)
                    {
                        // Pressing Interact while a line is still typing reveals the whole line at
                        // once and stops the pen sound.
                        if (PlayerActions.Instance.InputDown(ControlActions.Interact, priority, true, 0.01f) && !IsKeyDown)
                        {
                            MasterAudio.StopAllOfSound("Writing_Pen_Sound");
                            ShowSpeech = false;
                            npcTextUI.text = new string(sentences[sentenceLine]);
                            sentenceLetter = sentences[sentenceLine].Length;
                            sentenceLetterChanged = false;
                        }
                        // For "Hi": with empty text and letter 0, "H" is appended; when the timer
                        // moves to letter 1, "i" is appended; letter 2 equals the length, so
                        // typing stops.
                        if (sentenceLetterChanged || npcTextUI.text.Length == 0)
                        {
                            sentenceLetterChanged = false;
                            if (npcTextUI.text.Length == 0 && sentenceLetter > 0)
                            {
                                npcTextUI.text += sentences[sentenceLine][0].ToString();
                            }
                            npcTextUI.text += sentences[sentenceLine][sentenceLetter].ToString();
                        }
                        // Unscaled time keeps the text typing while Time.timeScale is 0.
                        if (!unscaledTime)
                        {
                            timer -= Time.deltaTime;
                        }
                        else
                        {
                            timer -= Time.unscaledDeltaTime;
                        }
                        if (timer <= 0)
                        {
                            timer = timeBetweenLetters;
                            // The pen sound is restarted at a letter tick only if it is not
                            // already playing.
                            if (!MasterAudio.IsSoundGroupPlaying("Writing_Pen_Sound"))
                            {
                                MasterAudio.PlaySound("Writing_Pen_Sound");
                            }
                            sentenceLetter++;
                            if (sentenceLetter < sentences[sentenceLine].Length)
                            {
                                sentenceLetterChanged = true;
                            }
                            else
                            {
                                ShowSpeech = false;
                                MasterAudio.StopAllOfSound("Writing_Pen_Sound");
                            }
                        }
                    }
                }
            }
        }
    }

}
