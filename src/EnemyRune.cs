/*
 * Base for runes: a Caster and an Invoke over a T.
 */
using UnityEngine;

public abstract class EnemyRune<T> : MonoBehaviour {
    internal Enemy Caster;
    public abstract bool Invoke(T activeProjectile);
}
