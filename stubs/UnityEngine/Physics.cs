// Stand-in for the engine (UnityEngine): the 3D Rigidbody, holding its spin (one example script uses it).
namespace UnityEngine
{
    public enum ForceMode { VelocityChange = 2 }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity { get; set; } = 7f;
        public Vector3 angularVelocity { get; set; }
        // Torque about the body's own axes; VelocityChange (the one mode the game uses) changes the spin at once.
        public void AddRelativeTorque(Vector3 torque, ForceMode mode) => angularVelocity = Vector3.ClampMagnitude(angularVelocity + transform.rotation * torque, maxAngularVelocity);
    }
}
