using System.Linq;
using UnityEngine;
using UnityEngine.Audio;

/// <summary>Art, animation and sound stand-ins: blank, with a name.</summary>
static class Placeholder
{
	public static Texture2D Texture(string name) => new Texture2D(1, 1) { name = name };

	public static Sprite Sprite(string name)
	{
		var sprite = UnityEngine.Sprite.Create(Texture(name), new Rect(0, 0, 1, 1), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	public static AudioMixer Mixer(string name) => new AudioMixer { name = name };

	/// <summary>An Animator whose controller has these states (blank clips); it starts in the first.</summary>
	public static Animator Animator(GameObject go, string controller, params string[] states)
	{
		var animator = go.AddComponent<Animator>();
		animator.runtimeAnimatorController = new RuntimeAnimatorController
		{
			name = controller,
			animationClips = states.Select(s => new AnimationClip { name = s }).ToArray(),
		};
		return animator;
	}
}
