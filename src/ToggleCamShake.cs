/*
 * A two-image switch that controls either camera shake or fullscreen, depending on isShakeCam.
 * Start reads the current setting into the toggle and hooks CamShake to the toggle's changes.
 * CamShake applies the value, and ChangeUI swaps the left and right sprites so the matching side
 * shows as on.
 */
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class ToggleCamShake : MonoBehaviour
{
    [SerializeField]
    private Toggle tooglebutton;

    [SerializeField]
    private Image left;

    [SerializeField]
    private Image right;

    [SerializeField]
    private Sprite leftOff;

    [SerializeField]
    private Sprite leftOn;

    [SerializeField]
    private Sprite rightOff;

    [SerializeField]
    private Sprite rightOn;

    [SerializeField]
    private bool isShakeCam = false;

    [SerializeField]
    private EventSounds _eventSounds = null;

    internal DropDownHandling handlerForResolutions = null;

    private void Start()
    {
        tooglebutton.onValueChanged.AddListener(CamShake);

        if (isShakeCam)
        {
            tooglebutton.isOn = GameManager.Instance.ShakeCam;
        }
        else
        {
            tooglebutton.isOn = Screen.fullScreen;
        }
        ChangeUI(tooglebutton.isOn);


        if (_eventSounds != null)
        {
            _eventSounds.enabled = true;
        }
    }

    public void ChangeUI(bool active)
    {

        if (active)
        {
            right.sprite = rightOn;
            left.sprite = leftOff;
        }
        else
        {
            right.sprite = rightOff;
            left.sprite = leftOn;
        }

    }

    public void CamShake(bool value)
    {
        if (isShakeCam)
        {
            GameManager.Instance.ShakeCam = value;

        }
        else
        {
            // When leaving fullscreen while the resolution dropdown is on its last entry, the
            // resolution first drops to the entry before it. Example: with 5 entries and
            // ActiveResIndex 4, SetResolution(3) runs.
            if (value == false && handlerForResolutions != null && handlerForResolutions.DropElements - 1 == handlerForResolutions.ActiveResIndex)
            {
                Screen.fullScreen = value;
                handlerForResolutions.SetResolution(handlerForResolutions.DropElements - 2);
            }
            Screen.fullScreen = value;
        }
        // Toggle raises onValueChanged only when the value changes. So this line does not repeat
        // when CamShake was itself the listener, but when called from Toggle() it causes one
        // nested CamShake call.
        tooglebutton.isOn = value;

        ChangeUI(value);
    }


    public void Toggle()
    {
        CamShake(!tooglebutton.isOn);
    }

}
