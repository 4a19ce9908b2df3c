/*
 * Tells LocalizationKit the settings screen closed whenever this object is disabled; OnTextSet is
 * a serializable UnityEvent carrying a Text.
 */
using System;

using UnityEngine;

public class SettingsDisabled : MonoBehaviour
{
    private void OnDisable()
    {
        LocalizationKit.Instance.OnSettingsClose();
    }
}

[Serializable]
public class OnTextSet : UnityEngine.Events.UnityEvent<UnityEngine.UI.Text>
{

}
