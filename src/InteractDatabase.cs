/*
 * Decides in Start whether this object stays in the scene that was just loaded. The decision uses
 * the name of the scene at index 1, the pickup table key "tbl" plus that scene name, the object's
 * name, boss deaths, the current season and ReachInSeason. Several checks can each call Destroy;
 * because Unity destroys objects only after the current update loop, the checks that follow still
 * run on the same object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class InteractDatabase : MonoBehaviour
{
    public void Start()
    {
        // A taken object is removed everywhere except ShopRoom, where it is shown open and can no
        // longer be interacted with.
        if (Functions.Instance.HasBeenPickedUp("tbl" + SceneManager.GetSceneAt(1).name, gameObject.name))
        {
            if (SceneManager.GetSceneAt(1).name != "ShopRoom")
            {
                Destroy(gameObject);
            }
            else
            {
                gameObject.GetComponent<Animator>().SetBool("Open", true);
                GetComponent<Interactable>().enabled = false;
            }
        }
        if (SceneManager.GetSceneAt(1).name != "Arena")
        {
            // Outside the Arena, an object is removed when the boss that shares its name is dead;
            // "Elymas(Clone)" is looked up as "Elymas".
            if (Functions.Instance.CheckIfBossIsDead(gameObject.name.Replace("(Clone)", "").Trim()))
            {
                Destroy(gameObject);
            }
        }
        if (gameObject.name == "Elymas" || gameObject.name == "Elymas(Clone)")
        {
            // && binds tighter than ||, so the Blood check applies only when ReachInSeason is at
            // least 5, while Fall or a dead Elymas removes it outright.
            if (SeasonManager.Instance.CurrentSeason == Season.Fall || Functions.Instance.CheckIfBossIsDead("Elymas") 
                || SeasonManager.Instance.CurrentSeason == Season.Blood && SeasonManager.Instance.ReachInSeason >= 5)
            {
                Destroy(gameObject);
            }
            else
            {
                // In the RewardRoom, Elymas appears once, in Summer at ReachInSeason 5; it is then
                // marked as taken so it does not appear again.
                if (SceneManager.GetSceneAt(1).name == "RewardRoom")
                {
                    if (Functions.Instance.HasBeenPickedUp("tblRewardRoom", "Elymas") || SeasonManager.Instance.CurrentSeason != Season.Summer 
                        || SeasonManager.Instance.ReachInSeason != 5)
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        Functions.Instance.UpdateItem("tblRewardRoom", "Elymas");
                    }
                }
            }
        }
        if (gameObject.name == "Ashbel")
        {
            // Ashbel exists only in Summer: in the RewardRoom it needs ReachInSeason 1, a dead
            // Terrarian and no earlier pickup; in the Lobby it needs ReachInSeason 2; in other
            // scenes it stays.
            if ((SeasonManager.Instance.CurrentSeason == Season.Summer))
            {
                if (SceneManager.GetSceneAt(1).name == "RewardRoom")
                {
                    if (Functions.Instance.HasBeenPickedUp("tblRewardRoom", "Ashbel") || SeasonManager.Instance.CurrentSeason != Season.Summer || SeasonManager.Instance.ReachInSeason != 1 || !Functions.Instance.CheckIfBossIsDead("Terrarian"))
                    {
                        Destroy(gameObject);
                    }
                    else
                    {
                        Functions.Instance.UpdateItem("tblRewardRoom", "Ashbel");
                    }
                }else if (SceneManager.GetSceneAt(1).name == "Lobby" && SeasonManager.Instance.ReachInSeason != 2)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
        
        if(gameObject.name == "Neve")
        {
            // Neve is removed in Fall, in Blood, and at ReachInSeason 4 of Winter; in every other
            // case it stays.
            if(SeasonManager.Instance.CurrentSeason == Season.Fall)
            {
                Destroy(gameObject);
            }
            if(SeasonManager.Instance.CurrentSeason == Season.Blood)
            {
                Destroy(gameObject);
            }
            if(SeasonManager.Instance.CurrentSeason == Season.Winter && SeasonManager.Instance.ReachInSeason == 4)
            {
                Destroy(gameObject);
            }
            
        }
        
        // Terrarian exists only in Spring; in the RewardRoom it also needs ReachInSeason 3.
        if (gameObject.name.Trim() == "Terrarian")
        {
            if (SeasonManager.Instance.CurrentSeason == Season.Spring)
            {
                if (SceneManager.GetSceneAt(1).name == "RewardRoom" && gameObject.name == "Terrarian" && SeasonManager.Instance.ReachInSeason != 3)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
        // In the Lobby, Parthax stays only at ReachInSeason 1 of Blood.
        if (SceneManager.GetSceneAt(1).name == "Lobby" && gameObject.name == "Parthax")
        {
            if (SeasonManager.Instance.CurrentSeason == Season.Blood)
            {
                if (SeasonManager.Instance.ReachInSeason != 1)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                Destroy(gameObject);
            }
        }
        else if (gameObject.name == "Parthax")
        {
            // Elsewhere, Parthax stays in ShopRoom only at ReachInSeason 4 of Winter, and in the
            // RewardRoom only at ReachInSeason 3 of Spring; any other scene removes it.
            if (SeasonManager.Instance.CurrentSeason == Season.Winter && SceneManager.GetSceneAt(1).name == "ShopRoom")
            {
                if (SeasonManager.Instance.ReachInSeason != 4)
                {
                    Destroy(gameObject);
                }
            }
            else
            {
                if (SceneManager.GetSceneAt(1).name == "ShopRoom")
                {
                    Destroy(gameObject);
                }
                else
                {
                    if (SeasonManager.Instance.CurrentSeason == Season.Spring && SceneManager.GetSceneAt(1).name == "RewardRoom")
                    {
                        if (gameObject.name == "Parthax" && SeasonManager.Instance.ReachInSeason != 3)
                        {
                            Destroy(gameObject);
                        }
                    }
                    else
                    {
                        if (SceneManager.GetSceneAt(1).name != "ShopRoom")
                        {
                            Destroy(gameObject);
                        }
                    }
                }
            }
        }
    }
}
