/*
 * On the first switch of the active scene to ShopRoom, spawns an interact master and two chests
 * under it at the two spawn points, in random order.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class ChestGameController : MonoBehaviour
{
    [SerializeField] private GameObject[] chestObject;
    [SerializeField] private GameObject[] chestSpawnPoints;
    [SerializeField] private GameObject interactMasterPrefap;
    private GameObject interactMaster;

    private void Awake()
    {
        SceneManager.activeSceneChanged += InstantiateNewOjects;
    }

    private void InstantiateNewOjects(Scene prevScene, Scene curScene)
    {
        if(curScene.name != "ShopRoom")
            return;

        // Unsubscribing before the existence check means this runs only once, even when a master
        // already exists.
        SceneManager.activeSceneChanged -= InstantiateNewOjects;
        // Instantiated copies get a "(Clone)" suffix, so this finds a master spawned earlier from
        // a prefab with that name.
        if (GameObject.Find("ChestInteractMaster(Clone)"))
            return;
        interactMaster = Instantiate(interactMasterPrefap, chestSpawnPoints[1].transform.position, Quaternion.identity);
        // With ints, Range(0, 100) returns 0 to 99, so 51 of the 100 values keep the first layout.
        if (Random.Range(0, 100) <= 50)
        {
            Instantiate(chestObject[0], chestSpawnPoints[0].transform.position,
                chestSpawnPoints[0].transform.rotation, interactMaster.transform);
            Instantiate(chestObject[1], chestSpawnPoints[1].transform.position,
                chestSpawnPoints[1].transform.rotation, interactMaster.transform);
        }
        else
        {
            Instantiate(chestObject[0], chestSpawnPoints[1].transform.position,
                chestSpawnPoints[1].transform.rotation, interactMaster.transform);
            Instantiate(chestObject[1], chestSpawnPoints[0].transform.position,
                chestSpawnPoints[0].transform.rotation, interactMaster.transform);
        }
    }
}
