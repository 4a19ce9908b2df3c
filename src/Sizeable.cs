/*
 * Empty component whose Start and Update do nothing.
 */
using UnityEngine;

public class Sizeable : MonoBehaviour
{
    void Start()
    {
        
    }

    void Update()
    {
        
    }
}
