/*
 * Slides the object along its local X axis by a quarter unit every physics step.
 */
using UnityEngine;

public class demo_collision_movement : MonoBehaviour
{
	Vector3 dir;

	void Start()
	{
	}

	void FixedUpdate()
	{
		this.transform.Translate(Vector3.right / 4);
	}
}
