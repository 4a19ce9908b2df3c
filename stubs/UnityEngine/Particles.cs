// Stand-in for the engine (UnityEngine): ParticleSystem and its renderer. The system holds its live particles; nothing
// emits any, as nothing is drawn.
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
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
