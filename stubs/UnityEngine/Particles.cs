// Stand-in for the engine (UnityEngine): ParticleSystem and its renderer. The system holds its live particles; nothing
// emits any, as nothing is drawn. A system whose collision module sends messages hits the solid colliders within its
// reach (set by the host) at its emission rate: OnParticleCollision goes to the system's object with the object hit,
// and to the object hit with the system's object.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 velocity { get; set; }
        }
        readonly List<Particle> particles = new List<Particle>();
        public int particleCount => particles.Count;
        public int GetParticles(Particle[] buffer) { int n = System.Math.Min(buffer.Length, particles.Count); particles.CopyTo(0, buffer, 0, n); return n; }
        public void SetParticles(Particle[] buffer, int size) { particles.Clear(); for (int i = 0; i < size; i++) particles.Add(buffer[i]); }

        internal float collisionReach, collisionRate, collisionTimer;

        // Called each fixed step after the 2D physics.
        internal static void StepCollisions(float dt)
        {
            foreach (var ps in Object.FindObjectsOfType<ParticleSystem>())
            {
                if (ps == null || ps.collisionRate <= 0 || !ps.gameObject.activeInHierarchy || (ps.collisionTimer -= dt) > 0) continue;
                ps.collisionTimer += 1f / ps.collisionRate;
                Vector2 at = ps.transform.position;
                foreach (var c in PhysicsWorld2D.ActiveColliders())
                {
                    if (c.isTrigger || c.gameObject == ps.gameObject) continue;
                    c.World(out var center, out var half, out var radius);
                    if (!PhysicsWorld2D.Inside(at, center, half, radius + ps.collisionReach)) continue;
                    ps.gameObject.SendMessage("OnParticleCollision", c.gameObject, SendMessageOptions.DontRequireReceiver);
                    c.gameObject.SendMessage("OnParticleCollision", ps.gameObject, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
