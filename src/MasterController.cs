/*
 * Drives the pause canvas. Awake hands this instance to GameManager and hides it, and its buttons
 * call the quit, lobby, stats, spellbook and settings methods. Pause buttons are disabled while a
 * prompt or transition runs, and hidden while the book is open. Stop, Close, EnableButtons on the
 * next active-scene change, or SpellBookClose bring them back. Opening or closing the book sets
 * UIManager's EscapeDelay to 1.1 s. All waits are realtime, so they still run when Time.timeScale
 * is zero.
 */
using DarkTonic.MasterAudio;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class MasterController : MonoBehaviour
{
     /// <summary>
     /// Parent for the arena quit prompt that Quit creates.
     /// </summary>
     [SerializeField] private Canvas playerCanvas;
     /// <summary>
     /// Buttons of the pause menu, locked or hidden together while any prompt, scene transition or
     /// book view is up.
     /// </summary>
     [SerializeField] List<Button> pauseButtonsScene = new List<Button>();

     [SerializeField] private ArenaQuitPrompt quitPrompPrefab;

     [SerializeField] private List<Sprite> bookImage = new List<Sprite>();
     [SerializeField] private Animator bookAnimator;
     [SerializeField] private Image panelImage;

     [SerializeField] private GameObject settingPanel;
     [SerializeField] private GameObject infoUI;

     [SerializeField] internal GameObject settings;
     [SerializeField] internal GameObject controllerPanel;

     /// <summary>
     /// The quit prompt currently shown. It is null until Quit runs in Arena; Close, GoToLobby and
     /// GoToMainMenu destroy it.
     /// </summary>
     private ArenaQuitPrompt aQP;

     private void Awake()
     {
          GameManager.Instance.pauseCanvas = this;

          // Registration comes first so GameManager keeps a reference to the canvas even though it
          // starts hidden.
          gameObject.SetActive(false);
     }

     void Update()
     {
          // Input is read only while the settings book is showing and after EscapeDelay has
          // counted down to zero, so the press that opened it cannot close it again.
          if (settingPanel.activeSelf && UIManager.Instance.EscapeDelay <= 0f)
          {
               if (PlayerActions.Instance.InputDown(ControlActions.MenuReturn, PlayerActions.Instance.CurrentPriority))
               {
                    CloseSettings();
               }

               // Left and right spell-choice inputs flip between the settings page and the
               // controller page. else-if stops one frame from flipping both ways.
               if (settings.activeSelf && PlayerActions.Instance.InputDown(ControlActions.SpellChoiceRight, PlayerActions.Instance.CurrentPriority))
               {
                    settings.SetActive(false);
                    controllerPanel.SetActive(true);
               }
               else if (controllerPanel.activeSelf && PlayerActions.Instance.InputDown(ControlActions.SpellChoiceLeft, PlayerActions.Instance.CurrentPriority))
               {
                    settings.SetActive(true);
                    controllerPanel.SetActive(false);
               }
          }
     }

     public void CloseSubMenu()
     {
          GameManager.Instance.TogglePause();
     }

     public void Quit()
     {
          Scene quitScene = SceneManager.GetActiveScene();

          // Only the Arena scene asks for confirmation. Any other scene goes straight to the main
          // menu, unless the application is shutting down.
          if (quitScene.name == "Arena")
          {
               aQP = Instantiate(quitPrompPrefab);
               aQP.transform.SetParent(playerCanvas.transform);
               // SetParent keeps the world position by default, so local position and scale are
               // reset to centre the prompt at unit size on the canvas.
               aQP.transform.localPosition = Vector2.zero;
               aQP.transform.localScale = new Vector2(1, 1);

               for (int i = 0; i < pauseButtonsScene.Count; i++)
               {
                    pauseButtonsScene[i].interactable = false;
               }

               // The prompt's stop event re-enables the pause buttons, and its three buttons route
               // to Close, GoToLobby and GoToMainMenu.
               aQP.GetComponent<UIAgent>().OnStopEvent.AddListener(Stop);
               aQP.ButtonClose.onClick.AddListener(Close);
               aQP.ButtonLobby.onClick.AddListener(GoToLobby);
               aQP.ButtonMenu.onClick.AddListener(GoToMainMenu);
          }
          else if (!Singleton.IsApplicationClosing)
          {
               GoToMainMenu();
               GameManager.Instance.Paused = false;
          }
     }

     private void Stop()
     {
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].interactable = true;
          }
     }

     IEnumerator DelayedActive(float v, GameObject toBeActive)
     {
          yield return new WaitForSecondsRealtime(v);
          toBeActive.SetActive(true);
     }

     public void GoToMainMenu()
     {
          GameManager.Instance.QuitGame = true;
          // EnableButtons unlocks the buttons once the next scene becomes active and then
          // unsubscribes itself, so each call adds exactly one pending handler.
          SceneManager.activeSceneChanged += EnableButtons;
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].interactable = false;
          }
          GameManager.Instance.SceneTransition("MainMenu", true, 0.5f);
          GameManager.Instance.Paused = false;

          // aQP is null when this is reached from a scene other than Arena, where no prompt was
          // created.
          if (aQP != null)
          {
               Destroy(aQP.gameObject);
          }
     }

     public void GoToLobby()
     {
          MasterAudio.StopBus("SFX");
          GameManager.Instance.IsQuitting = true;
          SceneManager.activeSceneChanged += EnableButtons;
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].interactable = false;
          }
          GameManager.Instance.SceneTransition("Lobby", true, 2f);
          GameManager.Instance.Paused = false;

          // Reached only through the prompt's lobby button, so aQP refers to the open prompt.
          Destroy(aQP.gameObject);
     }

     /// <summary>
     /// One-shot handler. Both scene arguments are ignored, and removing itself keeps repeated menu
     /// exits from stacking handlers.
     /// </summary>
     private void EnableButtons(Scene arg0, Scene arg1)
     {
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].interactable = true;
          }

          SceneManager.activeSceneChanged -= EnableButtons;
     }

     public void Close()
     {
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].interactable = true;
          }
          // Destroying the prompt also drops the listeners Quit attached to its buttons.
          Destroy(aQP.gameObject);
     }

     public void OpenStats()
     {
          // Each loaded scene is checked by name, so the stat screen is loaded additively at most
          // once.
          for (int i = 0; i < SceneManager.sceneCount; i++)
          {
               if (SceneManager.GetSceneAt(i).name == "StatScreen")
               {
                    return;
               }
          }
          SceneManager.LoadScene("StatScreen", LoadSceneMode.Additive);
     }

     public void OpenSpellbook()
     {

          if (panelImage.isActiveAndEnabled)
          {
               // When the second loaded scene is Arena the book stays shut: a chain sound plays
               // for 0.5 s and the book animator shakes instead of opening.
               if (SceneManager.GetSceneAt(1).name != "Arena")
               {
                    UIManager.Instance.EscapeDelay = 1.1f;
                    for (int i = 0; i < pauseButtonsScene.Count; i++)
                    {
                         pauseButtonsScene[i].gameObject.SetActive(false);
                    }

                    bookAnimator.SetBool("Open", true);

                    // The Vector3 constructor with two arguments sets z to 0, so the book moves to
                    // y = 10 with x kept.
                    bookAnimator.GetComponent<Transform>().position = new Vector3(bookAnimator.GetComponent<Transform>().position.x, 10);
                    // The spellbook controller appears after 0.8 s and the open sound plays after
                    // 0.45 s, both timed against the opening animation.
                    StartCoroutine(SpellBookWait());
                    StartCoroutine(DelayedChangedToFlameAndMat(1f));
               }
               else
               {
                    MasterAudio.PlaySound("Chains_Locked_Sound");

                    StartCoroutine(StopBookChainShake());

                    bookAnimator.SetTrigger("Shake");
               }


          }
          else
          {
               // Without the panel image there is no book animation, and the spellbook controller
               // is shown at once.
               GameManager.Instance.SpellbookController.gameObject.SetActive(true);
          }
     }

     public void OpenSettings()
     {
          UIManager.Instance.EscapeDelay = 1.1f;
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].gameObject.SetActive(false);
          }
          bookAnimator.SetBool("Open", true);

          bookAnimator.GetComponent<Transform>().position = new Vector3(bookAnimator.GetComponent<Transform>().position.x, 10);
          // Pausing is blocked while settings are open; CloseSettings turns it back on.
          GameManager.Instance.CanPause = false;
          // The settings panel shows after 0.9 s. Until then Update's settingPanel check also
          // keeps input from closing it.
          StartCoroutine(DelayedActive(0.9f, settingPanel));
          StartCoroutine(DelayedChangedToFlameAndMat(1f));
     }

     public void CloseSettings()
     {
          settingPanel.SetActive(false);
          GameManager.Instance.CanPause = true;
          bookAnimator.SetBool("Open", false);
          UIManager.Instance.EscapeDelay = 1.1f;
          MasterAudio.PlaySound("Spellbook_Close_1");

          // After 1 s the pause buttons come back, in step with the close animation.
          StartCoroutine(SpellBookClose());
     }

     public void CloseSpellBook()
     {
          if (panelImage.isActiveAndEnabled)
          {

               UIManager.Instance.EscapeDelay = 1.1f;
               bookAnimator.SetBool("Open", false);
               bookAnimator.GetComponent<Transform>().position = new Vector3(bookAnimator.GetComponent<Transform>().position.x, 10);
               StartCoroutine(SpellBookClose());
               MasterAudio.PlaySound("Spellbook_Close_1");
          }

     }

     IEnumerator SpellBookWait()
     {

          yield return new WaitForSecondsRealtime(0.8f);

          GameManager.Instance.SpellbookController.gameObject.SetActive(true);
     }

     IEnumerator SpellBookClose()
     {
          yield return new WaitForSecondsRealtime(1f);
          for (int i = 0; i < pauseButtonsScene.Count; i++)
          {
               pauseButtonsScene[i].gameObject.SetActive(true);
          }

          // Every spell bar image is set to full opacity when the book finishes closing.
          for (int i = 0; i < GameManager.Player.PlayerUI.spellBarItems.Count; i++)
          {
               Color c = GameManager.Player.PlayerUI.spellBarItems[i].spellImageRef.color;
               c.a = 1f;
               GameManager.Player.PlayerUI.spellBarItems[i].spellImageRef.color = c;

          }
     }

     IEnumerator StopBookChainShake()
     {
          yield return new WaitForSecondsRealtime(.5f);
          MasterAudio.StopAllOfSound("Chains_Locked_Sound");
     }

     IEnumerator DelayedChangedToFlameAndMat(float v)
     {
          yield return new WaitForSecondsRealtime(.45f);

          MasterAudio.PlaySound("Spellbook_Open_1");
          yield return new WaitForSecondsRealtime(.4f);
     }
}
