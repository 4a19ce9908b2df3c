/*
 * On Awake, switches the MasterAudio playlist to the one named after the active challenge's
 * season; GameManager.ActiveChallenge must already be set, and any other season leaves the
 * playlist unchanged.
 */
using DarkTonic.MasterAudio;
using UnityEngine;

public class Soundmanager : MonoBehaviour
{

	private void Awake()
	{
		switch (UnitySingleton<GameManager>.Instance.ActiveChallenge.Season)
		{
			case Season.Spring:
				MasterAudio.ChangePlaylistByName("Spring");
				break;
			case Season.Summer:
				MasterAudio.ChangePlaylistByName("Summer");
				break;
			case Season.Fall:
				MasterAudio.ChangePlaylistByName("Fall");
				break;
			case Season.Winter:
				MasterAudio.ChangePlaylistByName("Winter");
				break;
			case Season.Blood:
				MasterAudio.ChangePlaylistByName("Blood");

				break;
		}
	}
}
