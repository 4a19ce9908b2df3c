// Stand-in for the MasterAudio library (DarkTonic): the static sound API. Sound groups are named clips
// that play for a length (looping ones until stopped) on a bus; playlists are named and step clip by clip.
// Nothing is heard; the state (what plays, what is paused, the playlist) is kept for the game to read.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        private sealed class Group { public string Bus; public float Length; public bool Loop; public readonly List<Voice> Voices = new(); }
        private sealed class Voice { public float Remaining; public bool Paused; }

        private static readonly Dictionary<string, Group> groups = new();
        private static float lastTime;

        // Host-facing: the length and bus of a group that the host did not register.
        public static float DefaultClipLength = 1f;
        public static string DefaultBus = "SFX";

        /// <summary>Host-facing: declares a sound group (what the MasterAudio prefab would hold).</summary>
        public static void AddSoundGroup(string name, float clipLength, string bus = null, bool loop = false) =>
            groups[name] = new Group { Bus = bus ?? DefaultBus, Length = clipLength, Loop = loop };

        public static string PlaylistName { get; private set; }
        public static int PlaylistClipIndex { get; private set; }

        private static Group GetGroup(string name)
        {
            if (!groups.ContainsKey(name)) AddSoundGroup(name, DefaultClipLength);
            return groups[name];
        }

        // Advances every unpaused voice by the real time gone since the last call and drops finished ones.
        private static void Advance()
        {
            float now = Time.realtimeSinceStartup, dt = now - lastTime;
            lastTime = now;
            if (dt <= 0f) return;
            foreach (var g in groups.Values)
            {
                if (g.Loop) continue;
                foreach (var v in g.Voices) if (!v.Paused) v.Remaining -= dt;
                g.Voices.RemoveAll(v => v.Remaining <= 0f);
            }
        }

        public static PlaySoundResult PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            Advance();
            var g = GetGroup(sType);
            g.Voices.Add(new Voice { Remaining = delaySoundTime + g.Length });
            return new PlaySoundResult { SoundPlayed = delaySoundTime <= 0f, SoundScheduled = delaySoundTime > 0f };
        }

        public static bool IsSoundGroupPlaying(string sType)
        {
            Advance();
            return groups.TryGetValue(sType, out var g) && g.Voices.Count > 0;
        }

        public static void StopAllOfSound(string sType)
        {
            if (groups.TryGetValue(sType, out var g)) g.Voices.Clear();
        }

        private static void ForBus(string busName, System.Action<Group> action)
        {
            Advance();
            foreach (var g in groups.Values) if (g.Bus == busName) action(g);
        }

        public static void StopBus(string busName) => ForBus(busName, g => g.Voices.Clear());
        public static void PauseBus(string busName) => ForBus(busName, g => g.Voices.ForEach(v => v.Paused = true));
        public static void UnpauseBus(string busName) => ForBus(busName, g => g.Voices.ForEach(v => v.Paused = false));

        public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true)
        {
            PlaylistName = playlistName;
            PlaylistClipIndex = 0;
        }

        public static void TriggerNextClipAllPlaylists() => PlaylistClipIndex++;
    }

    public class PlaySoundResult
    {
        public bool SoundPlayed;
        public bool SoundScheduled;
    }
}
