/*
 * Every LateUpdate, rewrites the velocity of all live particles so they drift opposite the
 * player's movement at half speed.
 */
using UnityEngine;

public class ParticleMovementBehind : MonoBehaviour
{

    [SerializeField]
    internal ParticleSystem particleSystem;
    // Update is called once per frame
    void LateUpdate()
    {
        // The buffer holds one more slot than the live count; GetParticles returns how many it
        // filled.
        ParticleSystem.Particle[] p = new ParticleSystem.Particle[particleSystem.particleCount + 1];
        int l = particleSystem.GetParticles(p);

        for (int i = 0; i < l; i++)
        {
            ref ParticleSystem.Particle particle = ref p[i];
            // Per axis, a still player gives 1, otherwise minus half the player's velocity. For
            // example, a player moving at (4, 0) gives particles (-2, 1).
            particle.velocity = new Vector3(GameManager.Player.RBody.velocity.x == 0 ? 1 : -GameManager.Player.RBody.velocity.x / 2, GameManager.Player.RBody.velocity.y == 0 ? 1 : -GameManager.Player.RBody.velocity.y / 2);
        }

        particleSystem.SetParticles(p, l);
    }
}
