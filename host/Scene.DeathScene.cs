using UnityEngine;
using UnityEngine.UI;

/// <summary>The end of a hardcore save: a picture and "press any button"; any key or button goes to the main menu.</summary>
static partial class HostScenes
{
	static void DeathScene()
	{
		var canvas = Build.Root("DeathCanvas");
		canvas.Add<Canvas>();
		canvas.Child("DeathImage").Add<Image>().sprite = Placeholder.Sprite("DeathImage");
		canvas.LocalizedText("PressAnyButton", TextMarker.PressAnyButton);
		Build.Root("DeathSceneScript").Add<DeathSceneScript>();
	}
}
