/*
 * Spins a rigidbody about its local X axis with the up and down arrow keys. It then feeds that
 * spin, scaled and clamped, to a material's _MotionAmount property.
 */
using UnityEngine;

public class ExampleWheelController : MonoBehaviour
{
	public float acceleration;

	public Renderer motionVectorRenderer;

	private Rigidbody m_Rigidbody;

	void Start()
	{
		m_Rigidbody = GetComponent<Rigidbody>();
		// Raises the spin cap to 100 rad/s so repeated velocity-change torque keeps adding speed.
		m_Rigidbody.maxAngularVelocity = 100;
	}

	void Update()
	{
		if (Input.GetKey(KeyCode.UpArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0),
				ForceMode.VelocityChange);
		}
		else if (Input.GetKey(KeyCode.DownArrow))
		{
			m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0),
				ForceMode.VelocityChange);
		}

		// Example: an angular velocity x of -30 gives 0.3, which is clamped to 0.25 below.
		float motionAmount = -m_Rigidbody.angularVelocity.x / 100;
		if (motionVectorRenderer)
		{
			motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(motionAmount, -0.25f, 0.25f));
		}
	}

	static class Uniforms
	{
		internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
	}
}
