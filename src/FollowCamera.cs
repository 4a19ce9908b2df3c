/*
 * Every frame, moves this object to the main camera's X and Y, with Z at zero.
 */
using UnityEngine;

public class FollowCamera : MonoBehaviour
{
    private void Start()
    {
    }
    
    private void Update()
    {
        transform.position = new Vector3(Camera.main.transform.position.x, Camera.main.transform.position.y, 0);
    }
}
