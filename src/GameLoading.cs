/*
 * Fills the save-slot buttons of a menu and starts loading or a new game from them. OnEnable first
 * scans per-slot text files in streaming assets, showing each non-empty one with its season and
 * play time, then lets entries from the SaveManager asset show and overwrite slots by SaveID. Load
 * switches the buttons into loading mode; LoadIndex acts only in that mode and NewGameIndex only
 * outside it, and OnDisable resets the mode and locks all buttons.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using System.IO;

public class GameLoading : MonoBehaviour
{
    [SerializeField] private MenuController controller;
    [SerializeField] private GameObject gameModePanel;
    [SerializeField] private Button[] loadingButtons;
    [SerializeField] private Text[] seasonTexts;
    [SerializeField] private Text[] timePlayedTexts;
    [SerializeField] private Text[] lastSaveTime;
    [SerializeField] private ButtonList menu;
    [SerializeField] private Sprite loadImage;
    private bool loading = false;
    /// <summary>
    /// Indices of slots that have a non-empty file in the text format; LoadIndex uses it to choose
    /// which loader reads a slot.
    /// </summary>
    private List<int> fromOldSave;

    private void OnEnable()
    {
        List<bool> fileExist = new List<bool>();
        fromOldSave = new List<int>();

        for (int i = 0; i < loadingButtons.Length; ++i)
        {
            string path = Application.streamingAssetsPath + "/" + UnitySingleton<SaveManagerMonoBehaviour>.Instance.SaveFiles[i] + ".txt";
            var info = new FileInfo(path);
            // A missing or zero-length file counts as no save and hides the button.
            fileExist.Add(File.Exists(path) && info.Length > 0);
            loadingButtons[i].interactable = fileExist[i];
            loadingButtons[i].gameObject.SetActive(fileExist[i]);

            if(fileExist[i])
            {
                fromOldSave.Add(i);
            }
            if (fileExist[i])
            {
                loadingButtons[i].gameObject.GetComponent<Image>().sprite = loadImage;
            }

            //Print out the details of the file for the buttonList
            if (loadingButtons[i].interactable)
            {
                // Fields are read in file order: an encrypted string naming a TextMarker, then an
                // Int32 of seconds played.
                using (FileStream fs = new FileStream(path, FileMode.Open))
                using (BinaryReader reader = new BinaryReader(fs))
                {
                    //Get the sesaon and display it in the text box
                    TextMarker textTurn = (TextMarker)Enum.Parse(typeof(TextMarker), UnitySingleton<SaveManagerMonoBehaviour>.Instance.DecryptString(reader.ReadString()));
                    seasonTexts[i].text = LocalizationKit.Instance[textTurn];

                    //Get the time you played and display it in the text box
                    TimeSpan timeSpan = TimeSpan.FromSeconds(reader.ReadInt32());
                    var time = timeSpan.ToString();
                    // Colons become dashes, so 3725 seconds, which TimeSpan shows as 01:02:05,
                    // appears as 01-02-05; a day or more adds a day prefix, as in 1.01-00-00.
                    time = time.Replace(':', '-');
                    timePlayedTexts[i].text = time;

                    //Get and Display the last time it was saved
                    DateTime lastWriteTime = info.LastWriteTimeUtc;
                    if (LocalizationKit.Instance.ChosenLanguage == Languages.SettingsEnglish)
                    {
                        // English keeps the current culture's default date format with colons and
                        // slashes turned into dashes; other languages get a fixed day-month-year
                        // pattern. Both show the file's UTC write time.
                        lastSaveTime[i].text = lastWriteTime.ToString().Replace(':', '-').Replace('/', '-');
                    }
                    else
                    {
                        lastSaveTime[i].text = lastWriteTime.ToString("dd-MM-yyyy HH-mm-ss");
                    }
                }
            }       
        }

        var loadFiles = RSingletonSO<SaveManager>.Instance._Saves;
        for(int i = 0; i < loadFiles.Count; i++)
        {
            // Slots from the SaveManager asset override any file data for the same SaveID; IDs at
            // or beyond the button count are skipped.
            if(loadingButtons.Length > loadFiles[i].SaveID)//Make sure that you arent loading files that dont exist
            {
                int saveID = loadFiles[i].SaveID;
                loadingButtons[saveID].interactable = true;
                loadingButtons[saveID].gameObject.SetActive(true);
                loadingButtons[saveID].gameObject.GetComponent<Image>().sprite = loadImage;

                //Get the Sason and Display it on the text button
                Season textTurnSave = (Season)loadFiles[i].CurrentSeason;
                // The Season value's name is parsed as a TextMarker, so each season needs a
                // TextMarker of the same name or Enum.Parse throws.
                seasonTexts[saveID].text = LocalizationKit.Instance[(TextMarker)Enum.Parse(typeof(TextMarker), textTurnSave.ToString())];

                //Get the time you played and display it in the text box
                TimeSpan timeSpanSave = TimeSpan.FromSeconds(loadFiles[i].TimePlayed);
                var timeSave = timeSpanSave.ToString();
                timeSave = timeSave.Replace(':', '-');
                timePlayedTexts[saveID].text = timeSave;
            }
            else
            {
                // Here i is the list position, not a SaveID; since fromOldSave holds only valid
                // button indices, the lookup also keeps the array access in range.
                if (fromOldSave.Contains(i))
                {
                    loadingButtons[i].interactable = false;
                    loadingButtons[i].gameObject.SetActive(false);
                }
            }

        }
    }

    private void OnDisable()
    {
        loading = false;
        for(int i = 0; i < loadingButtons.Length; ++i)
        {
            // Every button is locked here; OnEnable unlocks only slots that have data.
            loadingButtons[i].interactable = false;
        }
    }


    public void Load()
    {
        loading = true;
    }

    public void LoadIndex(int index)
    {
        if(loading == true)
        {
            // Locks every slot first so a second click cannot start another load during the scene
            // change.
            for (int i = 0; i < loadingButtons.Length; ++i)
            {
                loadingButtons[i].interactable = false;
            }

            if(fromOldSave.Contains(index))//means that the save is from an older version, then we load it into the new vesions and save right after
            {
                var oldpath = Application.streamingAssetsPath + "/" + UnitySingleton<SaveManagerMonoBehaviour>.Instance.SaveFiles[index] + ".txt";
                UnitySingleton<SaveManagerMonoBehaviour>.Instance.Load(oldpath, index);
            }
            else
            {
                RSingletonSO<SaveManager>.Instance.Load(index);
            }

            // Runs only after either loader has returned, then clears the new-game flag and starts
            // the Lobby transition.
            UnitySingleton<GameManager>.Instance.NewGamePressed = false;
            UnitySingleton<GameManager>.Instance.SceneTransition("Lobby");
        }
    }

    public void NewGameIndex(int index)
    {
        if (loading == false)
        {
            for (int i = 0; i < loadingButtons.Length; ++i)
            {
                loadingButtons[i].interactable = false;
            }
            // Opens the game-mode panel and hands it and the menu controller to PlayerInfo, then
            // creates the save for this slot and passes the result flag from CreateSave on to
            // PlayerInfo.
            gameModePanel.SetActive(true);
            var result = false;
            PlayerInfo.Instance.MenuController = controller;
            PlayerInfo.Instance.GameModePanel = gameModePanel;
            RSingletonSO<SaveManager>.Instance.CreateSave(index, out result);
            PlayerInfo.Instance.getSaveFileIndex(result);
            menu.Selected = 0;
        }
    }
}
