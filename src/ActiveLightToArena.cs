using System.Collections.Generic;
using UnityEngine;

// Lists gloabal lights that are only activated after some interactions in earlier levels
public class ActiveLightToArena : MonoBehaviour
{
    private List<GameObject> lightList;

    // Awake is called when the script instance is being loaded
    private void Awake()
    {
        lightList = new List<GameObject>();

        // Only objects that are active and tagged when Awake runs are collected; ones added later
        // are missed.
        lightList.AddRange(GameObject.FindGameObjectsWithTag("LightToArena"));
    }

    // Turns on the light component of every listed game object each frame
    void Update()
    {
        foreach (GameObject items in lightList)
        {
            // Each listed object must carry a Light, and lights are forced on every frame, which
            // overrides any code that turns them off.
            items.GetComponent<Light>().enabled = true;
        }
    }
}
