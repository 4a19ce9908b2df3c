/*
 * Returns to the main menu with a short transition unless the application is closing.
 */
using UnityEngine;

public class BackFromSettings : MonoBehaviour
{
    public void Back()
    {
        if (!Singleton.IsApplicationClosing)
            UnitySingleton<GameManager>.Instance.SceneTransition("MainMenu", false, 0.5f, null);
    }
}
