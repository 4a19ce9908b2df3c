/*
 * Spins this object each frame by speed degrees per second, per axis.
 */
using UnityEngine;

public class SpiritSignalRotate : MonoBehaviour
{
    [SerializeField]
    private Vector3 speed;

    private void Start()
    {
    }

    private void Update()
    {
        transform.Rotate(speed * Time.deltaTime);
    }
}
