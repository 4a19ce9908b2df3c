/*
 * Start sets the slider from the stored music, master or SFX volume, with music checked first. The
 * three setters write through GameManager's static volumes, which also update the audio mixer.
 */
using UnityEngine;
using UnityEngine.UI;

public class SlideSound : MonoBehaviour
{
	[SerializeField]
	private bool isMusicBar;

	[SerializeField]
    private Slider slider;

    private bool isSound;

    [SerializeField]
    private bool isMaster;

	private void Start()
	{
		
		if (isMusicBar)
		{
			slider.value = GameManager.MusicVol;
		}
        else if (isMaster)
        {
            slider.value = GameManager.MasterVol;
        }
        else
        {
            slider.value = GameManager.SfxVol;
        }
    }

	public void MusicVolume(float mVolume)
	{
		GameManager.MusicVol = mVolume;
	}

	public void SetSoundVolume(float sVolume)
	{
		GameManager.SfxVol = sVolume;
	}

	public void SetMasterVolume(float mVolume)
    {
		GameManager.MasterVol = mVolume;
    }
}
