/*
 * Marks a class whose values Load restores from BinaryFormatter buffers.
 */
using System;

[AttributeUsage(AttributeTargets.Class, Inherited = false, AllowMultiple = false)]
public class SaveClassAttribute : Attribute
{ 
		
}
