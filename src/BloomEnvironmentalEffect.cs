/*
 * Holds empty Start and Update methods and does nothing each frame.
 */
using UnityEngine;

public class BloomEnvironmentalEffect : MonoBehaviour
{
    private void Start()
    {
    }

    private void Update()
    {
    }

}
