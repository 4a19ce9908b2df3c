using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class StatScreenHandler : MonoBehaviour
{
    [SerializeField]
    Text currentLvlText = null;
    [SerializeField]
    Text TitleText = null;

    [SerializeField]
    string[] Titles = null;
    int current = 0;

    // Start is called before the first frame update
    void Start()
    { //if we want to change the status screen to seasons
        // Each pass overwrites the text, and the line after the loop replaces it again. Titles
        // must have at least one entry or Titles[0] throws.
        for (int i = 0; i < Titles.Length; i++)
        {
            TitleText.text = Titles[i];

        }
        TitleText.text = ("Arena Title: " + Titles[0]);


        //assigning player level to corresponding button 
        currentLvlText.text = "Level: " + PlayerInfo.Instance.CurrentLvl;
    }

    /// <summary>
    /// Titles needs at least 5 entries, one for each season in order Spring, Summer, Fall, Winter,
    /// Blood. Otherwise a matching season throws IndexOutOfRange every frame.
    /// </summary>
    void Update()
    {
        currentLvlText.text = "Level: " + PlayerInfo.Instance.CurrentLvl;

        //if we want to change the status screen to seasons
        if (SeasonManager.Instance.CurrentSeason == Season.Spring)
        {
            TitleText.text = Titles[0];
        }

        if (SeasonManager.Instance.CurrentSeason == Season.Summer)
        {
            TitleText.text = Titles[1];
        }

        if (SeasonManager.Instance.CurrentSeason == Season.Fall)
        {
            TitleText.text = Titles[2];
        }

        if (SeasonManager.Instance.CurrentSeason == Season.Winter)
        {
            TitleText.text = Titles[3];
        }

        if (SeasonManager.Instance.CurrentSeason == Season.Blood)
        {
            TitleText.text = Titles[4];
        }
    }

    public void CloseStatScreen()
    {
        SceneManager.UnloadSceneAsync("StatScreen");
    }
}
