/*
 * Pairs a CursorStyle with a texture through private fields that Unity serializes and the
 * inspector edits, and exposes both read-only.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.Serialization;

[Serializable]
public class CursorVariation
{
	[SerializeField]
	private CursorStyle targetStyle;

	[SerializeField]
	private Texture2D texture;

	public CursorStyle TargetStyle
	{
		get { return targetStyle; }
	}

	public Texture2D Texture
	{
		get { return texture; }
	}
}
