/*
 * Moves the object in a straight line on a random heading 30 to 120 degrees to either side of
 * forward, a tenth of a unit per physics step.
 */
using UnityEngine;

public class Random_movement : MonoBehaviour
{
	Vector3 dir;

	void Start()
	{
		if(Random.Range(0, 2) == 0)
			dir = Quaternion.Euler(0f, Random.Range(30f, 120f), 0f) * Vector3.forward;
		else
			dir = Quaternion.Euler(0f, Random.Range(-30f, -120f), 0f) * Vector3.forward;
	}

	void FixedUpdate()
	{
		this.transform.Translate(dir / 10);
	}
}
