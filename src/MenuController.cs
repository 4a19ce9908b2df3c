/*
 * Runs the main menu. Each frame it blocks pausing, handles Back and gamepad page switching in
 * settings. When the book animator sits idle with nothing open, it shows the menu buttons again.
 * Settings, LoadGame and NewGame open the book, hide the buttons and reveal a panel after a delay,
 * and Back closes whichever one is open. The flags openBook, isSettings, loadingGameScene and
 * newGamePressed track that state, and Back clears them. Index 1 of menuButtons is special:
 * ActivateMenu and PopUpWarning(false) skip it, and ClickYes destroys it.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DarkTonic.MasterAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Random = UnityEngine.Random;

public class MenuController : MonoBehaviour
{
     [SerializeField] private List<Button> menuButtons = new List<Button>();

     [SerializeField] private Transform canvasParent;
     [SerializeField] private List<Material> bookMaterials = new List<Material>();

     [SerializeField] private GameObject panelPopUPPrefab;
     [SerializeField] private List<GameObject> objectsToHideFromStart = new List<GameObject>();
     [SerializeField] private Animator bookAnimator;
     [SerializeField] private GameObject introText;
     [SerializeField] private GameObject introImage;

     [SerializeField] private GameObject settingsMenu;
     [SerializeField] internal GameObject controlsPanel;
     [SerializeField] internal GameObject settingsPanel;
     [SerializeField] private GameObject languageSelect;
     [SerializeField] private GameObject loadMenu;
     [SerializeField] private Button[] buttonsForNewGame;
     [SerializeField] private GameObject rightBumber;
     [SerializeField] private GameObject leftBumber;
     [SerializeField] private ButtonList mainMenuList;
     [SerializeField] private GameObject gameMode;

     /// <summary>
     /// False while the warning popup is open, which blocks Back and page switching.
     /// </summary>
     internal bool CanChangeMenu = true;

     /// <summary>
     /// Set once the load menu or game intro starts, so LoadGame and NewGame do nothing on repeat
     /// presses. Back clears it.
     /// </summary>
     private bool loadingGameScene;
     /// <summary>
     /// While true, Update's idle check will not bring the menu buttons back.
     /// </summary>
     private bool openBook;
     private bool isSettings;
     private bool newGamePressed;
     internal GameObject PopUpUi;

     private void Start()
     {
          Debug.Log(name);
          MasterAudio.StopBus("SFX");
          ActivateMenu();
     }

     void Update()
     {
          // Forced every frame so the pause menu can never open from the main menu.
          GameManager.Instance.CanPause = false;

          if (CanChangeMenu)
          {
               if (PlayerActions.Instance.InputDown(ControlActions.MenuReturn, PlayerActions.Instance.CurrentPriority))
               {
                    Back();
               }

               // Page switching works only for gamepad input in settings. The bumper hints swap to
               // show which direction is still available.
               if (PlayerActions.Instance.InputCameFromGamePad && isSettings)
               {
                    if (controlsPanel.activeSelf && PlayerActions.Instance.InputDown(ControlActions.SpellChoiceLeft, PlayerActions.Instance.CurrentPriority))
                    {
                         MasterAudio.PlaySound("UI_click_1");
                         controlsPanel.SetActive(false);
                         settingsPanel.SetActive(true);
                         leftBumber.SetActive(false);
                         rightBumber.SetActive(true);
                    }
                    else if (settingsPanel.activeSelf && PlayerActions.Instance.InputDown(ControlActions.SpellChoiceRight, PlayerActions.Instance.CurrentPriority))
                    {
                         MasterAudio.PlaySound("UI_click_1");
                         settingsPanel.SetActive(false);
                         controlsPanel.SetActive(true);
                         rightBumber.SetActive(false);
                         leftBumber.SetActive(true);
                    }
               }

          }

          if (bookAnimator.gameObject.activeSelf)
          {
               if (bookAnimator.GetCurrentAnimatorStateInfo(0).IsName("IdleBookAnimation") && !openBook && !settingsMenu.activeSelf)
               {
                    for (int i = 0; i < menuButtons.Count; i++)
                    {
                         // Skips entries that are null or destroyed, since Unity's null check is
                         // true for the button ClickYes destroys.
                         if (menuButtons[i] == null)
                         {
                              continue;
                         }

                         menuButtons[i].interactable = true;
                         menuButtons[i].gameObject.SetActive(true);
                    }

                    settingsMenu.SetActive(false);
               }
          }

     }

     public void PressAnyKey()
     {

     }

     private void ActivateMenu()
     {
          for (int i = 0; i < menuButtons.Count; i++)
          {
               // Index 1 keeps its current state here; PopUpWarning and ClickYes handle that
               // button on their own.
               if (i == 1)
               {
                    continue;
               }

               menuButtons[i].interactable = true;
               menuButtons[i].gameObject.SetActive(true);
          }

          // Despite the list's name, every entry is activated here.
          foreach (GameObject item in objectsToHideFromStart)
          {
               item.SetActive(true);
          }
     }

     public void ChoseLanguage(int value)
     {
          languageSelect.SetActive(false);
          // The int from the UI event is cast straight to the Languages enum, e.g. 0 picks its
          // first member.
          LocalizationKit.Instance.OnLanguageChanges((Languages)value);
          ActivateMenu();
     }

     public void NewGame()
     {
          // Set even when loading is already under way, so Update does not bring the buttons back.
          openBook = true;
          if (!loadingGameScene)
          {
               // Tells DelayedActive to also reveal the new-game buttons when the load menu
               // appears.
               newGamePressed = true;
               LoadGame();
          }

     }

     public void PopUpWarning(bool popupui)
     {
          if (popupui)
          {
               // The popup is created once and reused, so its Yes (element 0) and No (element 1)
               // listeners are added only once.
               if (PopUpUi == null)
               {
                    PopUpUi = Instantiate(panelPopUPPrefab, canvasParent);
                    ButtonList b = PopUpUi.GetComponent<ButtonList>();
                    b.ButtonsInMenu[0].Button.onClick.AddListener(ClickYes);
                    b.ButtonsInMenu[1].Button.onClick.AddListener(ClickNo);
               }
               PopUpUi.SetActive(true);
               CanChangeMenu = false;

               MasterAudio.PlaySound("UI_click_1");
          }
          else if (!Singleton.IsApplicationClosing)
          {
               Destroy(loadMenu);
               loadingGameScene = true;
               bookAnimator.SetBool("Open", true);
               MasterAudio.PlaySound("Play_Sound");
               Functions.Instance.ResetDatabaseAfterEverySeason();

               for (int i = 0; i < menuButtons.Count; i++)
               {
                    if (i != 1)
                    {
                         menuButtons[i].interactable = false;
                         menuButtons[i].gameObject.SetActive(false);
                    }

               }
               introText.SetActive(true);
               introImage.SetActive(true);
          }
     }

     public void ClickYes()
     {
          if (!Singleton.IsApplicationClosing)
          {
               if (menuButtons[1] != null && menuButtons[1].gameObject != null)
               {
                    Destroy(menuButtons[1].gameObject);
               }
               CanChangeMenu = true;
               // Runs the intro start path before hiding the popup; CanChangeMenu is already
               // restored above.
               PopUpWarning(false);
               PopUpUi.gameObject.SetActive(false);
               MasterAudio.PlaySound("Play_Sound");
          }

     }

     public void ClickNo()
     {
          CanChangeMenu = true;
          PopUpUi.SetActive(false);
          MasterAudio.PlaySound("UI_click_1");

          // Declining brings back the new-game buttons that the load menu showed.
          for (int i = 0; i < buttonsForNewGame.Length; i++)
          {
               buttonsForNewGame[i].interactable = true;
               buttonsForNewGame[i].gameObject.SetActive(true);
          }
     }

     public void Settings()
     {

          openBook = true;
          isSettings = true;
          if (!Singleton.IsApplicationClosing)
          {
               bookAnimator.SetBool("Open", true);
               // The open trigger fires at 0.4 s and the settings menu appears at 0.8 s, while the
               // book opens.
               StartCoroutine(DelayedChangedToFlameAndMat(.4f));

               for (int i = 0; i < menuButtons.Count; i++)
               {
                    if (menuButtons[i] == null)
                    {
                         continue;
                    }
                    menuButtons[i].interactable = false;
                    menuButtons[i].gameObject.SetActive(false);
               }

               StartCoroutine(DelayedActive(.8f, settingsMenu));
          }
     }

     public void LoadGame()
     {
          openBook = true;
          // Started before the guard below, so the flame trigger fires on every call, even while
          // loading is already under way.
          StartCoroutine(DelayedChangedToFlameAndMat(.4f));
          if (!Singleton.IsApplicationClosing && !loadingGameScene)
          {
               for (int i = 0; i < menuButtons.Count; i++)
               {
                    if (menuButtons[i] == null)
                    {
                         continue;
                    }
                    menuButtons[i].interactable = false;
                    menuButtons[i].gameObject.SetActive(false);
               }

               bookAnimator.SetBool("Open", true);

               loadingGameScene = true;
               StartCoroutine(DelayedActive(.8f, loadMenu));

               for (int i = 0; i < menuButtons.Count; i++)
               {
                    if (menuButtons[i] != null)
                    {
                         menuButtons[i].interactable = false;
                    }

               }
          }
     }

     IEnumerator DelayedActive(float v, GameObject toBeActive)
     {
          // Scaled time, unlike the pause canvas's realtime waits, so these delays stretch or stop
          // with Time.timeScale.
          yield return new WaitForSeconds(v);

          toBeActive.SetActive(true);
          if (newGamePressed)
          {
               for (int i = 0; i < buttonsForNewGame.Length; i++)
               {
                    buttonsForNewGame[i].interactable = true;
                    buttonsForNewGame[i].gameObject.SetActive(true);
               }
          }
     }

     IEnumerator DelayedChangedToFlameAndMat(float v)
     {
          yield return new WaitForSeconds(v);
          // objectsToHideFromStart needs at least seven entries, and element 6 must carry an
          // Animator.
          objectsToHideFromStart[6].GetComponent<Animator>().SetTrigger("BookIsOpening");
          // The open sound plays only if the book is still opening when the wait ends. Back sets
          // Open to false first, so a close fires just the trigger.
          if (bookAnimator.GetBool("Open"))
          {
               MasterAudio.PlaySound("Spellbook_Open_1");
               yield return new WaitForSeconds(.4f);
          }
     }

     public void Back()
     {
          // Back does nothing while the warning popup or the game-mode panel is showing.
          if (PopUpUi != null && PopUpUi.activeSelf)
          {
               return;
          }

          if (gameMode != null && gameMode.activeSelf)
          {
               return;
          }

          if ((settingsMenu != null && settingsMenu.activeSelf) || (loadMenu != null && loadMenu.activeSelf))
          {
               openBook = false;
               isSettings = false;
               settingsMenu.SetActive(false);
               // Closing resets to the settings page, so the book always reopens there.
               settingsPanel.SetActive(true);
               controlsPanel.SetActive(false);
               loadMenu.SetActive(false);
               loadingGameScene = false;
               newGamePressed = false;
               bookAnimator.SetBool("Open", false);
               MasterAudio.PlaySound("Spellbook_Close_1");
               StartCoroutine(DelayedChangedToFlameAndMat(.8f));

               // Turning the component off and on makes Unity call its OnDisable and OnEnable
               // again, if it defines them.
               mainMenuList.enabled = false;
               mainMenuList.enabled = true;
          }
     }

     public void Quit()
     {
          // Application.Quit has no effect inside the Unity editor.
          Application.Quit();
     }

}
