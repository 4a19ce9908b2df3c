/*
 * Non-generic base whose static GameObject lets every SCSingletonMB<T> share one host.
 */
using UnityEngine;
#pragma warning disable 1591

public abstract class SelfCreateSingletonBaseMB : MonoBehaviour
{
    protected static GameObject _gameObject;
}
