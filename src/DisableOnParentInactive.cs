/*
 * When this component is disabled, switches its target off as well: a GameObject target is
 * deactivated and a MonoBehaviour target is disabled.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class DisableOnParentInactive : MonoBehaviour
{
    [SerializeField]
    private UnityEngine.Object disable;

    private GameObject goVal;
    private MonoBehaviour mbVal;

    private void Awake()
    {
        // The target's type is read only here, so changing disable after Awake has no effect.
        if (disable is GameObject)
        {
            goVal = (GameObject)disable;
        }
        else if (disable is MonoBehaviour)
        {
            mbVal = (MonoBehaviour)disable;
        }
    }
    private void OnDisable()
    {
        if (goVal != null)
        {
            goVal.SetActive(false);
        }
        else if (mbVal != null)
        {
            mbVal.enabled = false;
        }
        else
        {
            // With no GameObject or MonoBehaviour target, the player is allowed to cast again,
            // except while the application is closing or no player exists.
            if (!Singleton.IsApplicationClosing && GameManager.Player != null)
            {
                GameManager.Player.canCast = true;
            }
        }
    }
}
