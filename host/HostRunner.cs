using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Out = System.IO.TextWriter;

/// <summary>
/// Plays the engine's part: boots the persistent scene, then turns input commands into frames,
/// key states and pointer events, and prints the screen.
/// </summary>
public static class HostRunner
{
	static Out output = Console.Out;
	static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

	/// <summary>Starts the game afresh with its saves and settings in dataPath.</summary>
	public static void Boot(string dataPath, Out writer = null)
	{
		output = writer ?? Console.Out;
		EngineHost.Reset();
		Build.Reset();
		ResetGameStatics();
		Directory.CreateDirectory(dataPath);
		EngineHost.SetPersistentDataPath(Path.GetFullPath(dataPath));
		HostAssets.Register();
		HostScenes.Register();
		SceneManager.sceneLoaded += (scene, mode) => output.WriteLine("scene loaded: " + scene.name);
		EngineHost.LoadFirstScene(HostScenes.Boot);
	}

	/// <summary>Runs commands one a line until the input ends or a quit.</summary>
	public static void Run(TextReader input)
	{
		for (string line; (line = input.ReadLine()) != null;)
			if (!Execute(line)) break;
	}

	/// <summary>Runs one command; false once the game should end.</summary>
	public static bool Execute(string line)
	{
		var args = line.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		if (args.Length == 0 || args[0].StartsWith("#")) return true;
		switch (args[0])
		{
			case "wait": EngineHost.RunFor(Num(args[1])); break;
			case "press": // down for a frame, up for a frame, so presses in a row are each a new press
				EngineHost.SetKey(Key(args[1]), true);
				EngineHost.Step();
				EngineHost.SetKey(Key(args[1]), false);
				EngineHost.Step();
				break;
			case "hold" when args[1] == "pad": InControl.InControlHost.Hold(Control(args[2]), args.Length > 3 ? Num(args[3]) : 1f); break;
			case "release" when args[1] == "pad": InControl.InControlHost.Hold(Control(args[2]), 0f); break;
			case "hold": EngineHost.SetKey(Key(args[1]), true); break;
			case "release": EngineHost.SetKey(Key(args[1]), false); break;
			case "pad": Pad(args[1], args.Length > 2 ? Num(args[2]) : 1f); break;
			case "wheel": Wheel(Num(args[1])); break;
			case "mouse": EngineHost.SetMousePosition(Camera.main.WorldToScreenPoint(new Vector3(Num(args[1]), Num(args[2]), 0))); break;
			case "click": if (!EngineHost.Click(Rest(line, 1))) output.WriteLine("click: no active " + Rest(line, 1)); break;
			case "slide": if (!EngineHost.Slide(args[1], Num(args[2]))) output.WriteLine("slide: no active slider " + args[1]); break;
			case "pick": if (!EngineHost.Pick(args[1], Rest(line, 2))) output.WriteLine("pick: no " + Rest(line, 2) + " in " + args[1]); break;
			case "drag": if (!EngineHost.Drag(args[1], args[2])) output.WriteLine("drag: no active " + args[1] + " or " + args[2]); break;
			case "screen": output.Write(Screen()); break;
			case "quit": return false;
			default: output.WriteLine("unknown command: " + line); break;
		}
		return !EngineHost.QuitRequested;
	}

	static float Num(string s) => float.Parse(s, Inv);

	/// <summary>The line after its first n words: a name or a choice that holds spaces.</summary>
	static string Rest(string line, int n)
	{
		line = line.Trim();
		for (int i = 0; i < n; i++) line = line[line.IndexOfAny(new[] { ' ', '\t' })..].TrimStart();
		return line;
	}
	static KeyCode Key(string s) => Enum.Parse<KeyCode>(s, true);
	static InControl.InputControlType Control(string s) => Enum.Parse<InControl.InputControlType>(s, true);

	/// <summary>A gamepad control for one frame; the first use plugs the pad in.</summary>
	static void Pad(string control, float value)
	{
		InControl.InControlHost.SetControl(Control(control), value);
		EngineHost.Step();
		InControl.InControlHost.ClearFrame();
		EngineHost.Step();
	}

	/// <summary>The mouse wheel turned by delta notches (up is positive) for one frame.</summary>
	static void Wheel(float delta)
	{
		EngineHost.SetMouseScroll(new Vector2(0, delta));
		EngineHost.Step();
		EngineHost.SetMouseScroll(Vector2.zero);
	}

	/// <summary>Loaded scenes, active UI texts, the icons of what can be dragged or dropped on, sliders, animated images and each active object with a renderer or health.</summary>
	public static string Screen()
	{
		var sb = new StringBuilder();
		sb.Append("scenes:");
		for (int i = 0; i < SceneManager.sceneCount; i++)
		{
			var scene = SceneManager.GetSceneAt(i);
			sb.Append(' ').Append(scene.name).Append(scene == SceneManager.GetActiveScene() ? "*" : "");
		}
		sb.AppendLine();
		foreach (var text in UnityEngine.Object.FindObjectsOfType<Text>().OrderBy(t => t.GetInstanceID()))
			if (!string.IsNullOrEmpty(text.text))
				sb.Append("text ").Append(HierarchyPath(text.transform)).Append(": ").AppendLine(text.text.Replace("\n", "\\n"));
		// What can be dragged or dropped on (spells, runes, the bar's slots) shows its icon.
		foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().OrderBy(i => i.GetInstanceID()))
			if (image.sprite != null && (image.GetComponent<UnityEngine.EventSystems.IDropHandler>() != null || image.GetComponent<UnityEngine.EventSystems.IBeginDragHandler>() != null))
				sb.Append("image ").Append(HierarchyPath(image.transform)).Append(": ").AppendLine(image.sprite.name);
		foreach (var slider in UnityEngine.Object.FindObjectsOfType<Slider>().OrderBy(s => s.GetInstanceID()))
			sb.Append("slider ").Append(HierarchyPath(slider.transform)).Append(": ").AppendLine(slider.value.ToString("0.##", Inv));
		// Animated UI images, such as a spell slot's channelling indicator and cooldown overlay.
		foreach (var image in UnityEngine.Object.FindObjectsOfType<Image>().Where(i => i.GetComponent<Animator>()).OrderBy(i => i.GetInstanceID()))
			sb.Append("image ").AppendLine(HierarchyPath(image.transform));
		var shown = UnityEngine.Object.FindObjectsOfType<Renderer>().Select(r => r.gameObject)
			.Concat(UnityEngine.Object.FindObjectsOfType<Health>().Select(h => h.gameObject))
			.Concat(UnityEngine.Object.FindObjectsOfType<Player>().Select(p => p.gameObject))
			.Distinct().OrderBy(g => g.GetInstanceID());
		foreach (var go in shown)
		{
			var p = go.transform.position;
			sb.Append("object ").Append(go.name).Append(" at ").Append(p.x.ToString("0.##", Inv)).Append(' ').Append(p.y.ToString("0.##", Inv));
			var player = go.GetComponent<Player>();
			var health = go.GetComponent<Health>();
			if (player != null) sb.Append(" health ").Append(player.CurrentHealth);
			else if (health != null) sb.Append(" health ").Append(health.CurrentHealth.ToString("0.##", Inv)).Append('/').Append(health.MaxHealth);
			sb.AppendLine();
		}
		return sb.ToString();
	}

	static string HierarchyPath(Transform t) => t.parent == null ? t.name : HierarchyPath(t.parent) + "/" + t.name;

	/// <summary>
	/// A fresh boot in the same process starts like a fresh process: the static fields of the game and of the
	/// outside libraries' stand-ins (singleton instances, registries, devices, events, flags) go back to their first
	/// values and their static lists and dictionaries are emptied. The engine stand-in resets itself.
	/// </summary>
	static void ResetGameStatics()
	{
		const BindingFlags flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.DeclaredOnly;
		var first = initial == null;
		initial ??= new();
		var assemblies = new[] { typeof(GameManager), typeof(InControl.InputManager), typeof(DarkTonic.MasterAudio.MasterAudio), typeof(Steamworks.SteamAPI), typeof(AIPath) };
		var types = assemblies.SelectMany(a => a.Assembly.GetTypes()).Where(t => !t.ContainsGenericParameters)
			.SelectMany(Lineage).Append(typeof(PlayerFollowing<PlayerFollower>)).Distinct();
		foreach (var f in types.SelectMany(t => t.GetFields(flags)).Where(f => !f.IsLiteral))
		{
			var value = f.GetValue(null);
			if (value is IList { IsReadOnly: false, IsFixedSize: false } list) list.Clear();
			else if (value is IDictionary dictionary) dictionary.Clear();
			else if (f.IsInitOnly) continue;
			else if (first) initial[f] = value;
			else if (initial.TryGetValue(f, out var start)) f.SetValue(null, start);
		}
		// An explicit static constructor (UnityObjectPool's subscribes to sceneUnloaded) runs once a process: from the
		// second boot on it runs again, as in a fresh process.
		foreach (var t in types.Where(t => t.TypeInitializer != null && !t.Attributes.HasFlag(TypeAttributes.BeforeFieldInit)))
			if (first) System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(t.TypeHandle);
			else t.TypeInitializer.Invoke(null, null);
	}
	static Dictionary<FieldInfo, object> initial;

	static IEnumerable<Type> Lineage(Type t)
	{
		for (; t != null; t = t.BaseType) yield return t;
	}
}
