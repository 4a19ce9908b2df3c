/*
 * Whenever enabled, makes this GameObject's Button non-interactable if the loaded scene at index 1
 * is named Arena, and interactable otherwise.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class EnableSpellbook : MonoBehaviour
{
    private Button button;

    void OnEnable()
    {
        if (button == null)
        {
            button = GetComponent<Button>();
        }

        var scene = SceneManager.GetSceneAt(1);
        if (scene.name == "Arena")
        {
            button.interactable = false;
        }
        else
        {
            button.interactable = true;
        }
    }
}
