/*
 * Base for ScriptableObject managers; each subclass supplies its own Init.
 */
using UnityEngine;

public abstract class ScriptableObjectManager : ScriptableObject
{
    public abstract void Init();
}
