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

	public static T Get<T>(this object target, string field)
	{
		for (var t = target.GetType(); t != null; t = t.BaseType)
		{
			var f = t.GetField(field, Flags);
			if (f != null) return (T)f.GetValue(target);
		}
		throw new MissingFieldException(target.GetType().Name, field);
	}
}
