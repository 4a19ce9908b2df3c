// Stand-in for the engine (UnityEngine): Time, the scaled and unscaled clocks advanced by the host's frames.
using System;

namespace UnityEngine
{
    public static class Time
    {
        internal static double t, ut, ft;
        internal static float dt, udt, scale = 1f;
        internal static bool inFixed;

        public static float time => (float)(inFixed ? ft : t);
        public static float deltaTime => inFixed ? fixedDeltaTime : dt;
        public static float unscaledTime => (float)ut;
        public static float unscaledDeltaTime => udt;
        public static float fixedTime => (float)ft;
        /// <summary>
        /// Fixed at 0.02 with no setter; the engine's fixedDeltaTime can be set.
        /// </summary>
        public static float fixedDeltaTime => 0.02f;
        /// <summary>
        /// Host-advanced unscaled time, not the engine's real clock.
        /// </summary>
        public static float realtimeSinceStartup => (float)ut;
        public static int frameCount { get; private set; }
        public static float timeScale { get => scale; set => scale = Math.Max(0f, value); }

        internal static void Advance(float frame)
        {
            frameCount++;
            udt = frame;
            ut += frame;
            dt = frame * scale;
            t += dt;
        }

        internal static void Reset()
        {
            t = ut = ft = 0; dt = udt = 0; scale = 1f; inFixed = false; frameCount = 0;
        }
    }
}
