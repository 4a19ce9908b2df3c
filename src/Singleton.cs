using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Base for singletons (a.k.a managers).
/// </summary>
public abstract class Singleton : MonoBehaviour {
	#region Fields

	[SerializeField]
	protected bool dontDestroyOnLoad;

	public static bool IsApplicationClosing
	{
		get;
		private set;
	}

	protected static List<Singleton> managers = new List<Singleton>();
	#endregion Fields

	#region MonoBehaviour

	/// <summary>
	/// Every manager clears the closing flag on wake, since a quitting application does not wake
	/// new objects.
	/// </summary>
	protected virtual void Awake()
	{
		IsApplicationClosing = false; // If we're awake, this simply CAN'T be true

		if (dontDestroyOnLoad)
		{
			DontDestroyOnLoad(gameObject);
		}
	}

	private void OnApplicationQuit()
	{
		IsApplicationClosing = true; // This prevents singletons from being deleted when the player
		// closes the game
	}

	#endregion MonoBehaviour
}
/// <summary>
/// Base for singletons (a.k.a managers) that are needed
/// for "instance-specific" coding (if we need to do stuff like
/// different branching mechanics or functionality when various
/// manager-objects are present)
/// </summary>
[DisallowMultipleComponent]
public abstract class UnitySingleton<T> : Singleton where T : UnitySingleton<T>
{
	#region Fields

	protected static T instance;

	public static T Instance
	{
		get { return instance; }
	}

	/// <summary>
	/// A second copy destroys only this component, not its GameObject, and still runs base.Awake.
	/// </summary>
	protected override void Awake()
	{
		if (instance)
		{
			Destroy(this);
		}
		else
		{
			instance = (T)this;
		}
		base.Awake();
	}

	/// <summary>
	/// Only the registered instance clears the static reference, so destroying a duplicate leaves
	/// the original in place.
	/// </summary>
	protected virtual void OnDestroy()
	{
		if (instance == this)
		{
			instance = null;
		}
	}

	#endregion Fields

	private static readonly object obLock = new object();
}
