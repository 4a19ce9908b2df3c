using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Makes a scene's objects the way a scene file would. The engine wakes a scene's objects once its builder is
/// done, so fields set here are in place for Awake.
/// </summary>
static class Build
{
	public static GameObject Root(string name) => new GameObject(name);

	public static GameObject Child(this GameObject parent, string name, bool active = true)
	{
		var go = new GameObject(name);
		go.transform.SetParent(parent.transform, false);
		if (!active) go.SetActive(false);
		return go;
	}

	public static T Add<T>(this GameObject go) where T : Component => go.AddComponent<T>();

	/// <summary>A UI text whose words come from the localization kit through the game's own script.</summary>
	public static Text LocalizedText(this GameObject parent, string name, TextMarker mark)
	{
		var go = parent.Child(name);
		var text = go.Add<Text>();
		go.Add<SetUITextThroughLocalization>().Set("mark", mark);
		return text;
	}

	/// <summary>A prefab: kept under an inactive holder so it never runs, cloned active by Instantiate.</summary>
	public static GameObject Prefab(string name)
	{
		if (prefabs == null)
		{
			prefabs = new GameObject("Prefabs");
			prefabs.SetActive(false);
			Object.DontDestroyOnLoad(prefabs);
		}
		return prefabs.Child(name);
	}
	static GameObject prefabs;

	public static void Reset() => prefabs = null;
}
