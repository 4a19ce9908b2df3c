// Stand-in for the engine (UnityEngine): the 3D Rigidbody, holding its spin (one example script uses it).
namespace UnityEngine
{
    public enum ForceMode { Force = 0, Acceleration = 5, Impulse = 1, VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public float mass { get; set; } = 1f;
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 angularVelocity { get; set; }
        // Torque about the body's own axes; the instant modes change the spin at once, the others over a fixed step.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode = ForceMode.Force)
        {
            Vector3 t = transform.rotation * torque;
            if (mode == ForceMode.Force || mode == ForceMode.Impulse) t /= mass;
            if (mode == ForceMode.Force || mode == ForceMode.Acceleration) t *= Time.fixedDeltaTime;
            angularVelocity = Vector3.ClampMagnitude(angularVelocity + t, maxAngularVelocity);
        }
    }
}
