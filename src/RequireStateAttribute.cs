/*
 * Class attribute that lists one to three state types a state needs before it can run. Each
 * constructor checks that every type derives from State and throws otherwise. Because attributes
 * are built when read through reflection, a bad type fails at that point rather than at compile
 * time.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;
using System;

[AttributeUsage(AttributeTargets.Class)]
public class RequireStateAttribute : Attribute
{
	/// <summary>
	/// Filled only by the constructors. Callers see it only through the read-only wrapper.
	/// </summary>
	List<Type> requiredTypes = new List<Type>();

    /// <summary>
    /// lists the requirements needed, so that this state can be executed
    /// </summary>
    public System.Collections.ObjectModel.ReadOnlyCollection<Type> RequiredTypes { get { return this.requiredTypes.AsReadOnly(); } }

	public RequireStateAttribute(Type type1)
	{
		// IsSubclassOf is false for State itself, so passing typeof(State) throws. A null type
		// throws NullReferenceException before this check can report anything.
		if (type1.IsSubclassOf(typeof(State)))
		{
			this.requiredTypes.Add(type1);
		}
		else
		{
			throw new System.InvalidOperationException("The type needs to derive from the state class");
		}
	}

	public RequireStateAttribute(Type type1, Type type2)
	{
		// If any one type fails, none are added and the attribute cannot be created.
		if (type1.IsSubclassOf(typeof(State)) && type2.IsSubclassOf(typeof(State)))
		{
			this.requiredTypes.Add(type1);
			this.requiredTypes.Add(type2);
		}
		else
		{
			throw new System.InvalidOperationException("The types needs to derive from the state class");
		}
	}

	public RequireStateAttribute(Type type1, Type type2, Type type3)
	{
		if (type1.IsSubclassOf(typeof(State)) && type2.IsSubclassOf(typeof(State)) && type3.IsSubclassOf(typeof(State)))
		{
			this.requiredTypes.Add(type1);
			this.requiredTypes.Add(type2);
			this.requiredTypes.Add(type3);
		}
		else
		{
			throw new System.InvalidOperationException("The types needs to derive from the state class");
		}
	}
}
