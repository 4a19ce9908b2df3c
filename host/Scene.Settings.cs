using UnityEngine;
using UnityEngine.UI;

static partial class HostScenes
{
	/// <summary>
	/// The settings page (holder's child panelName), in the main menu's book and in the pause canvas: three volume
	/// sliders, the fullscreen and camera-shake toggles, the resolution, language and keyboard-layout dropdowns, and Back
	/// (a call to backMethod on backTarget); the controls page (holder's child controlsName) lists the keyboard's keys.
	/// </summary>
	static void SettingsPanel(Transform holder, string panelName, string controlsName, Object backTarget, string backMethod)
	{
		GameObject panel = holder.Find(panelName).gameObject, controls = holder.Find(controlsName).gameObject;
		panel.Add<SettingsDisabled>();
		panel.LocalizedText("Title", TextMarker.SettingsTitle);
		foreach (var (name, mark, music, master, setter) in new[]
		{
			("MasterSlider", TextMarker.SettingsMasterVolumeSlider, false, true, "SetMasterVolume"),
			("MusicSlider", TextMarker.SettingsBackgroundMusic, true, false, "MusicVolume"),
			("SoundSlider", TextMarker.SettingsSoundEffectSlider, false, false, "SetSoundVolume"),
		})
		{
			var go = panel.Child(name);
			var slider = go.Add<Slider>();
			slider.minValue = 0;
			slider.maxValue = 1;
			EngineHost.AddPersistentListener(slider.onValueChanged, go.Add<SlideSound>().Set("slider", slider).Set("isMusicBar", music).Set("isMaster", master), setter);
			go.LocalizedText("Label", mark);
		}
		var fullscreen = SettingsToggle(panel, "FullscreenToggle", TextMarker.SettingsFullScreen, false);
		SettingsToggle(panel, "ShakeToggle", TextMarker.SettingsCameraShake, true);
		var resolution = SettingsDropdown<DropDownHandling>(panel, "ResolutionDropdown", TextMarker.None);
		resolution.Set("label", resolution.GetComponent<Dropdown>().captionText).Set("dropDownType", DropDownType.Resolution).Set("fullscreenHandler", fullscreen);
		var language = SettingsDropdown<DropDownHandling>(panel, "LanguageDropdown", TextMarker.SettingsLanguageTitle);
		language.Set("label", language.GetComponent<Dropdown>().captionText).Set("dropDownType", DropDownType.Language);
		SettingsDropdown<KeyboardLayoutChoice>(panel, "KeyboardDropdown", TextMarker.Keyboardlayout);
		EngineHost.AddPersistentListener(panel.Child("BackButton").Add<Button>().onClick, backTarget, backMethod);

		controls.LocalizedText("Title", TextMarker.InputSettingsTitle);
		controls.Child("Keys").Add<Text>().gameObject.Add<MultiTextThroughUI>().Set("marks", new[]
		{
			TextMarker.ControlMenu, TextMarker.SpellSelectionKeyboard, TextMarker.CastSpellSettingsMouse, TextMarker.PauseKeyboard,
		});
	}

	/// <summary>A toggle drawn as two halves whose sprites show which side is on.</summary>
	static ToggleCamShake SettingsToggle(GameObject panel, string name, TextMarker mark, bool shake)
	{
		var go = panel.Child(name);
		var toggle = go.Add<Toggle>();
		go.LocalizedText("Label", mark);
		return go.Add<ToggleCamShake>().Set("tooglebutton", toggle).Set("isShakeCam", shake)
			.Set("left", go.Child("Left").Add<Image>()).Set("right", go.Child("Right").Add<Image>())
			.Set("leftOff", Placeholder.Sprite("ToggleLeftOff")).Set("leftOn", Placeholder.Sprite("ToggleLeftOn"))
			.Set("rightOff", Placeholder.Sprite("ToggleRightOff")).Set("rightOn", Placeholder.Sprite("ToggleRightOn"));
	}

	/// <summary>
	/// A dropdown with its caption, its arrow image and handler, and a template item whose toggle, as wired in the scene,
	/// tells the handler that the list closed (OnCloseDropDown) when an item is picked.
	/// </summary>
	static T SettingsDropdown<T>(GameObject panel, string name, TextMarker mark) where T : MonoBehaviour
	{
		var go = panel.Child(name);
		var dropdown = go.Add<Dropdown>();
		dropdown.captionText = go.Child("Label").Add<Text>();
		if (mark != TextMarker.None) go.LocalizedText("Title", mark);
		var template = new GameObject("Template", typeof(RectTransform));
		template.transform.SetParent(go.transform, false);
		template.SetActive(false);
		var item = template.Child("Item").Add<Toggle>();
		item.isOn = true;
		item.gameObject.Child("Item Label").Add<Text>();
		dropdown.template = (RectTransform)template.transform;
		var arrow = new GameObject("Arrow", typeof(RectTransform));
		arrow.transform.SetParent(go.transform, false);
		var handler = go.Add<T>();
		EngineHost.AddPersistentListener(item.onValueChanged, handler, "OnCloseDropDown");
		return handler.Set("dropdown", dropdown).Set("arrowShowCase", arrow.Add<Image>())
			.Set("openArrow", Placeholder.Sprite("ArrowOpen")).Set("closedArrow", Placeholder.Sprite("ArrowClosed"));
	}
}
