// Stand-in for the engine (UnityEngine): ParticleSystem and its renderer. The system holds its live particles; it
// emits only when asked (Emit) and nothing moves them.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class ParticleSystem : Component
    {
        public struct Particle
        {
            public Vector3 position { get; set; }
            public Vector3 velocity { get; set; }
            public float remainingLifetime { get; set; }
            public float startLifetime { get; set; }
            public float startSize { get; set; }
            public Color32 startColor { get; set; }
        }
        readonly List<Particle> particles = new List<Particle>();
        public bool isPlaying { get; private set; }
        public bool isStopped => !isPlaying;
        public int particleCount => particles.Count;
        public void Play(bool withChildren = true) => isPlaying = true;
        public void Stop(bool withChildren = true) => isPlaying = false;
        public void Clear(bool withChildren = true) => particles.Clear();
        public void Emit(int count) { for (int i = 0; i < count; i++) particles.Add(new Particle { position = transform.position, remainingLifetime = 5f, startLifetime = 5f, startSize = 1f, startColor = Color.white }); }
        public int GetParticles(Particle[] buffer) { int n = System.Math.Min(buffer.Length, particles.Count); particles.CopyTo(0, buffer, 0, n); return n; }
        public void SetParticles(Particle[] buffer, int size) { particles.Clear(); for (int i = 0; i < size; i++) particles.Add(buffer[i]); }
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
