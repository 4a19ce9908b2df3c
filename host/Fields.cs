using System;
using System.Reflection;

/// <summary>Sets serialized fields the way the engine's scene and asset files would, private ones included.</summary>
static class Fields
{
	const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

	public static T Set<T>(this T target, string field, object value)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Flags);
			if (f == null) continue;
			f.SetValue(target, value);
			return target;
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}

	/// <summary>A serialized field's value, e.g. an event that the scene file wires but the game keeps internal.</summary>
	public static T Get<T>(this object target, string field)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
			if (t.GetField(field, Flags) is FieldInfo f) return (T)f.GetValue(target);
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
