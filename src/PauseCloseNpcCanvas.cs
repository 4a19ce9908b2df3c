/*
 * Hides this object while the pause toggle reports true and shows it again when it reports false
 * or the active scene changes.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PauseCloseNpcCanvas : MonoBehaviour
{
    private void Start()
    {
        GameManager.Instance.OnPauseToggle += PauseToggled;
        SceneManager.activeSceneChanged += Activate;
    }

    private void Activate(Scene arg0, Scene arg1)
    {
        gameObject.SetActive(true);
    }

    /// <summary>
    /// The active state is always the inverse of the toggle's flag.
    /// </summary>
    private void PauseToggled(bool obj)
    {
        gameObject.SetActive(!obj);
    }
}
