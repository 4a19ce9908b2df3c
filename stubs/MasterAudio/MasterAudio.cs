// Stand-in for the MasterAudio library (DarkTonic): the static sound API. Every sound group is what the host's
// blank sounds make: a one-second clip on the "SFX" bus. Nothing is heard; which groups play, paused or not, is kept
// for the game to read, and the playlist and clip that would be heard.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class MasterAudio : MonoBehaviour
    {
        private sealed class Voice { public float Remaining; public bool Paused; }

        private const float ClipLength = 1f;
        private const string Bus = "SFX";
        private static readonly Dictionary<string, List<Voice>> groups = new();
        private static float lastTime;

        // Advances every unpaused voice by the real time gone since the last call and drops finished ones.
        private static void Advance()
        {
            float now = Time.realtimeSinceStartup, dt = now - lastTime;
            lastTime = now;
            if (dt <= 0f) return;
            foreach (var voices in groups.Values)
            {
                foreach (var v in voices) if (!v.Paused) v.Remaining -= dt;
                voices.RemoveAll(v => v.Remaining <= 0f);
            }
        }

        public static void PlaySound(string sType, float volumePercentage = 1f, float? pitch = null, float delaySoundTime = 0f,
            string variationName = null, double? timeToSchedulePlay = null, bool isChaining = false, bool isSingleSubscribedPlay = false)
        {
            Advance();
            if (!groups.TryGetValue(sType, out var voices)) groups[sType] = voices = new List<Voice>();
            voices.Add(new Voice { Remaining = delaySoundTime + ClipLength });
        }

        public static bool IsSoundGroupPlaying(string sType)
        {
            Advance();
            return groups.TryGetValue(sType, out var voices) && voices.Count > 0;
        }

        public static void StopAllOfSound(string sType)
        {
            if (groups.TryGetValue(sType, out var voices)) voices.Clear();
        }

        private static void ForBus(string busName, System.Action<List<Voice>> action)
        {
            Advance();
            if (busName == Bus) foreach (var voices in groups.Values) action(voices);
        }

        public static void StopBus(string busName) => ForBus(busName, g => g.Clear());
        public static void PauseBus(string busName) => ForBus(busName, g => g.ForEach(v => v.Paused = true));
        public static void UnpauseBus(string busName) => ForBus(busName, g => g.ForEach(v => v.Paused = false));

        public static string CurrentPlaylist { get; private set; }
        public static int CurrentClip { get; private set; }

        public static void ChangePlaylistByName(string playlistName, bool playFirstClip = true)
        {
            CurrentPlaylist = playlistName;
            CurrentClip = 0;
        }

        public static void TriggerNextClipAllPlaylists() => CurrentClip++;
    }
}
