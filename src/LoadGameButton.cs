/*
 * Registers its GameObject with the save manager on Awake. Each time it is enabled, it keeps the
 * button only if there is at least one non-null in-memory save or one non-empty save text file in
 * streaming assets; otherwise it destroys the button.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class LoadGameButton : MonoBehaviour
{
    private void Awake()
    {
        RSingletonSO<SaveManager>.Instance.LoadGameButton = gameObject;
    }

    private void OnEnable()
    {
        var buttonEnabled = false;

        for (int i = 0; i < RSingletonSO<SaveManager>.Instance._Saves.Count; i++)
        {
            if (RSingletonSO<SaveManager>.Instance._Saves[i] != null)
            {
                buttonEnabled = true;
                break;
            }
        }

        // Each name maps to streamingAssetsPath/name.txt. A file that exists but has zero length
        // does not count as a save.
        for (int i = 0; i < UnitySingleton<SaveManagerMonoBehaviour>.Instance.SaveFiles.Count; i++)
        {
            var path = Application.streamingAssetsPath + "/" + UnitySingleton<SaveManagerMonoBehaviour>.Instance.SaveFiles[i] + ".txt";
            System.IO.FileInfo info = new System.IO.FileInfo(path);

            if (System.IO.File.Exists(path) && info.Length > 0)
            {
                buttonEnabled = true;
                break;
            }
        }

        // The button is destroyed rather than hidden, so it cannot come back in this scene.
        if (!buttonEnabled)
        {
            Destroy(gameObject);
            return;
        }

        GetComponent<Button>().interactable = true;
    }
}
