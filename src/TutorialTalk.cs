/*
 * Runs a step-by-step tutorial dialogue, with gamepad or mouse-and-keyboard wording chosen when
 * the component is enabled. Each enable rebuilds six batches, and TutTalk shows the batch at
 * batchTracker, advances the index and hooks EnableInteractDialogue onto the player action that
 * step asks for. When the component is disabled, OnDisable runs the follow-up for the step just
 * shown. When the hooked action fires, the handler clears the hooks and re-enables this component,
 * whose OnEnable then shows the next batch.
 */
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]
public class TutorialBatch
{
  [SerializeField]
  internal List<TextMarker> Texts;

  public TutorialBatch(List<TextMarker> textMarkers)
  {
    this.Texts = textMarkers;
  }
}

public class TutorialTalk: MonoBehaviour
{
  [SerializeField]
  private Interactable interactable;

  [SerializeField]
  private List<TutorialBatch> sentences;

  [SerializeField]
  private List<TutorialBatch> sentencesController;

  [SerializeField]
  private InteractDialogue interactDialogue;

  [SerializeField]
  private SelectSpellsTut spellsButtonSelect;

  [SerializeField]
  private TriggerChangeScene sceneChange;

  /// <summary>
  /// Index of the next batch; it already points past the shown batch when OnDisable runs, so case 3
  /// follows batch 2, case 5 batch 4 and case 6 the last batch.
  /// </summary>
  int batchTracker;

  /// <summary>
  /// Blocks re-entry while a batch is being set up; it is reset before TutTalk returns after
  /// showing a batch.
  /// </summary>
  bool talking;

  void Awake()
    {
    batchTracker = 0;
    
  }

    void OnEnable()
    {
    // Rebuilt on every enable, replacing any inspector-set batches; the input device at that
    // moment decides the wording of the batch shown next.
    sentences = new List<TutorialBatch>();
    if (PlayerActions.Instance.InputCameFromGamePad)
      {
      sentences.Add(new TutorialBatch(new List<TextMarker>
      {
        TextMarker.NereusTutorialControllerStep1
      })) ;

      sentences.Add(new TutorialBatch(new List<TextMarker>
      {
        TextMarker.NereusTutorialStep2,
        TextMarker.NereusTutorialControllerStep2
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker>
      {
        TextMarker.NereusTutorialControllerStep3,
        TextMarker.NereusTutorialStep3P2,
        TextMarker.NereusTutorialStep4,
        TextMarker.NereusTutorialStep3P3
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker>
      {
        TextMarker.NereusTutorialStep5,
        TextMarker.NereusTutorialControllerStep4
      }));

    sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep6,
          TextMarker.NereusTutorialControllerStep5
    } ));

      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep7,
          TextMarker.NereusTutorialStep7P2
      }));
    }
      else
      {
      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep1
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep2,
          TextMarker.NereusTutorialStep2P2
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep3,
          TextMarker.NereusTutorialStep3P2,
          TextMarker.NereusTutorialStep4,
          TextMarker.NereusTutorialStep3P3
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep5,
          TextMarker.NereusTutorialStep5P2
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep6,
          TextMarker.NereusTutorialStep6P2
      }));

      sentences.Add(new TutorialBatch(new List<TextMarker> {
          TextMarker.NereusTutorialStep7,
          TextMarker.NereusTutorialStep7P2
      }));
    }
    if (sentences == null)
    {
      Debug.Log("sentences is null");
    }
    TutTalk();
  }

  void EnableInteractDialogue(bool val)
  {
    Debug.Log("Might be a bug");
    // Assigning null removes every subscriber on these delegates, not only this handler, so each
    // step's hook fires at most once.
    PlayerCasting.Instance.OnCastSpell = null;
    GameManager.Player.OnRotationOfSpellChoice = null;
    GameManager.Instance.OnPauseToggle = null;
    PlayerDash.Instance.OnDashDone = null;
    PlayerInfo.Instance.OnConsumePotion = null;
    interactable.enabled = true;
    // Re-enabling triggers OnEnable, which rebuilds the batches and shows the next one.
    this.enabled = true;
  }

  void OnDestroy()
  {
    // The pause hook set after batch 2 outlives the scene when the game is quit from that pause.
    if (!Singleton.IsApplicationClosing)
      GameManager.Instance.OnPauseToggle -= EnableInteractDialogue;
  }

  void OnDisable()
  {
    GameManager.Player.canCast = true;
    GameManager.Cursor.SetCursor(CursorStyle.Normal);

    // After batch 2 the interactable is closed, the game is paused, and the next pause toggle
    // resumes the tutorial; after batch 4 the player takes 20 damage; after the last batch an
    // achievement is unlocked and the lobby is loaded.
    switch (batchTracker)
    {
      case 3:
        interactable.enabled = false;
        GameManager.Instance.TogglePause();
        GameManager.Instance.OnPauseToggle += EnableInteractDialogue;
        spellsButtonSelect.enabled = true;
        break;
      case 5:
        GameManager.Player.TakeDamage(20);
        break;
      case 6:
        SteamAchievements.Instance.UnlockSteamAchievement("ACH_Familiar");
        interactable.enabled = false;
        sceneChange.LoadLobby();
        break;
    }
  }

  void TutTalk()
  {
    Debug.Log("Casting null: " + (PlayerCasting.Instance == null));
    // When the casting singleton is missing nothing happens and batchTracker stays unchanged.
    if (sentences != null && PlayerCasting.Instance != null && !talking)
    {
      Debug.Log("Talking");
      talking = true;
      Debug.Log(sentences.Count);
      Debug.Log(batchTracker);

      if(interactable == null)
      {
        Debug.Log("interactable is null");
      }

      if(interactDialogue == null)
      {
        Debug.Log("interactDialogue is null");
      }
      
      // Once all six batches have been shown, further calls do nothing.
      if (batchTracker < sentences.Count)
      {
        interactDialogue.Dialogues = sentences[batchTracker].Texts;
        interactable.enabled = true;
        interactDialogue.enabled = true;
        // Keyed on the index before the increment: batch 0 waits for a spell cast, 1 for a
        // spell-choice rotation, 3 for a dash, and 4 for a potion; batches 2 and 5 add no hook
        // here.
        switch (batchTracker)
        {
          case 0:
            PlayerCasting.Instance.OnCastSpell += EnableInteractDialogue;
            break;
          case 1:
            GameManager.Player.OnRotationOfSpellChoice += EnableInteractDialogue;
            break;
          case 3:
            PlayerDash.Instance.OnDashDone += EnableInteractDialogue;
            break;
          case 4:
            // Grants one potion so the player can complete the consume step.
            PlayerInfo.Instance.CurrentAmountOfHealthPots++;
            PlayerInfo.Instance.OnConsumePotion += EnableInteractDialogue;
            break;
        }
        batchTracker++;
        talking = false;
      }
    }
  }
}
