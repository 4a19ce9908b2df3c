/*
 * Fills the SickFriend scene with season-specific story objects the first time that scene becomes
 * active after this component wakes. Awake subscribes to activeSceneChanged, other scenes are
 * ignored, and the handler unsubscribes after spawning, so spawning happens at most once per
 * controller. Every spawned object is parented under a freshly instantiated interact master, so
 * they share one root.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class StoryController : MonoBehaviour
{
    /// <summary>
    /// Laid out in blocks of three per season (Spring 0-2, Summer 3-5, Fall 6-8, Winter 9-11, Blood
    /// 12-14), followed by one shared object at index 15, so it needs at least 16 entries.
    /// </summary>
    [SerializeField]
    GameObject[] storyObjects;

    /// <summary>
    /// Needs at least four points: indices 0-2 take the seasonal objects, 3 takes the shared one,
    /// and 1 also positions the interact master.
    /// </summary>
    [SerializeField]
    GameObject[] storySpawnPoints;

    [SerializeField]
    GameObject interactMasterPrefab;
    GameObject interactMaster;

    private void Awake()
    {
        SceneManager.activeSceneChanged += InstantiateNewOjects;
    }

    private void InstantiateNewOjects(Scene arg0, Scene arg1)
    {
        // arg1 is the newly active scene; for any other scene the subscription stays in place for
        // a later change.
        if (arg1.name != "SickFriend")
            return;

        interactMaster = Instantiate(interactMasterPrefab, storySpawnPoints[1].transform.position, Quaternion.identity);
        switch (SeasonManager.Instance.CurrentSeason)
        {
            case Season.Spring:

                // The loop stops at i == 3 whatever the array length, so exactly three seasonal
                // objects are placed.
                for (int i = 0; i < storySpawnPoints.Length; i++)
                {
                    if (i == 3)
                        break;

                    Instantiate(storyObjects[i], storySpawnPoints[i].transform.position, storySpawnPoints[i].transform.rotation, interactMaster.transform);
                }
                Instantiate(storyObjects[15], storySpawnPoints[3].transform.position, storySpawnPoints[3].transform.rotation, interactMaster.transform);

                break;
            case Season.Summer:

                // Example: Summer offsets by 3, so spawn points 0, 1 and 2 receive storyObjects 3,
                // 4 and 5.
                int seasonNumberS = 3;
                for (int i = 0; i < storySpawnPoints.Length; i++)
                {
                    if (i == 3)
                        break;

                    Instantiate(storyObjects[i + seasonNumberS], storySpawnPoints[i].transform.position, storySpawnPoints[i].transform.rotation, interactMaster.transform);
                }

                Instantiate(storyObjects[15], storySpawnPoints[3].transform.position, storySpawnPoints[3].transform.rotation, interactMaster.transform);
                break;
            case Season.Fall:

                int seasonNumberF = 6;
                for (int i = 0; i < storySpawnPoints.Length; i++)
                {
                    if (i == 3)
                        break;

                    Instantiate(storyObjects[i + seasonNumberF], storySpawnPoints[i].transform.position, storySpawnPoints[i].transform.rotation, interactMaster.transform);
                }

                Instantiate(storyObjects[15], storySpawnPoints[3].transform.position, storySpawnPoints[3].transform.rotation, interactMaster.transform);
                break;
            case Season.Winter:

                int seasonNumberW = 9;
                for (int i = 0; i < storySpawnPoints.Length; i++)
                {
                    if (i == 3)
                        break;

                    Instantiate(storyObjects[i + seasonNumberW], storySpawnPoints[i].transform.position, storySpawnPoints[i].transform.rotation, interactMaster.transform);
                }

                Instantiate(storyObjects[15], storySpawnPoints[3].transform.position, storySpawnPoints[3].transform.rotation, interactMaster.transform);
                break;
            case Season.Blood:

                int seasonNumberB = 12;
                for (int i = 0; i < storySpawnPoints.Length; i++)
                {
                    if (i == 3)
                        break;

                    Instantiate(storyObjects[i + seasonNumberB], storySpawnPoints[i].transform.position, storySpawnPoints[i].transform.rotation, interactMaster.transform);
                }

                Instantiate(storyObjects[15], storySpawnPoints[3].transform.position, storySpawnPoints[3].transform.rotation, interactMaster.transform);
                break;
        }

        // A season without a case reaches here with only the interact master spawned, and still
        // unsubscribes.
        SceneManager.activeSceneChanged -= InstantiateNewOjects;
    }
}
