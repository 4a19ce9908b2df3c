/*
 * Destroys its GameObject each time any scene loads, and drops that sceneLoaded subscription when
 * destroyed, but does neither once Singleton reports the application is closing.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DestroyWhenSceneLoad : MonoBehaviour
{
    void Awake()
    {
        SceneManager.sceneLoaded += DestroyMe;
    }

    private void DestroyMe(Scene arg0, LoadSceneMode arg1)
    {
        if (!Singleton.IsApplicationClosing)
        {
            Destroy(gameObject);
        }
    }

    void OnDestroy()
    {
        if (!Singleton.IsApplicationClosing)
        {
            SceneManager.sceneLoaded -= DestroyMe;
        }
    }
}
