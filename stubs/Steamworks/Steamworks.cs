// Stand-in for Steamworks.NET: the user stats and achievements (kept in memory, read back by the game's stats
// page; each achievement prints "achievement: ID" when it is unlocked), the client's UI language,
// callbacks (nothing posts any here) and call results, which are queued and handed to their handlers by
// SteamAPI.RunCallbacks (SteamManager runs it every frame).
using System;
using System.Collections.Generic;

namespace Steamworks
{
    public struct SteamAPICall_t
    {
        public ulong m_SteamAPICall;
        public SteamAPICall_t(ulong value) => m_SteamAPICall = value;
    }

    public struct GameOverlayActivated_t
    {
        public byte m_bActive;
    }

    public struct NumberOfCurrentPlayers_t
    {
        public byte m_bSuccess;
        public int m_cPlayers;
    }

    public static class SteamAPI
    {
        private static readonly List<Action> pending = new List<Action>();
        private static ulong lastCall;

        internal static SteamAPICall_t StartCall(object result)
        {
            var handle = new SteamAPICall_t(++lastCall);
            pending.Add(() => CallResult.Complete(handle.m_SteamAPICall, result));
            return handle;
        }

        public static void RunCallbacks()
        {
            var now = pending.ToArray();
            pending.Clear();
            foreach (var run in now) run();
        }
    }

    public static class SteamUserStats
    {
        private static readonly Dictionary<string, int> stats = new Dictionary<string, int>();
        private static readonly Dictionary<string, bool> achievements = new Dictionary<string, bool>();

        public static bool GetStat(string pchName, out int pData)
        {
            stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName)
        {
            if (!achievements.TryGetValue(pchName, out var had) || !had) UnityEngine.Debug.Log("achievement: " + pchName);
            return achievements[pchName] = true;
        }

        public static bool ClearAchievement(string pchName)
        {
            achievements[pchName] = false;
            return true;
        }

        /// <summary>Stats live in memory only, so storing them has nothing left to do.</summary>
        public static bool StoreStats() => true;

        // The one player is this one.
        public static SteamAPICall_t GetNumberOfCurrentPlayers() =>
            SteamAPI.StartCall(new NumberOfCurrentPlayers_t { m_bSuccess = 1, m_cPlayers = 1 });
    }

    public static class SteamUtils
    {
        public static string GetSteamUILanguage() => "english";
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        public static Callback<T> Create(DispatchDelegate func) => new Callback<T>();
    }

    internal static class CallResult
    {
        internal static readonly Dictionary<ulong, Action<object>> waiting = new Dictionary<ulong, Action<object>>();

        internal static void Complete(ulong handle, object result)
        {
            if (waiting.Remove(handle, out var handler)) handler(result);
        }
    }

    public sealed class CallResult<T>
    {
        public delegate void APIDispatchDelegate(T param, bool bIOFailure);

        private readonly APIDispatchDelegate func;
        private ulong current;

        private CallResult(APIDispatchDelegate func) => this.func = func;

        public static CallResult<T> Create(APIDispatchDelegate func = null) => new CallResult<T>(func);

        /// <summary>Waits for the call's result; a later Set replaces an earlier one, as in the library.</summary>
        public void Set(SteamAPICall_t hAPICall)
        {
            CallResult.waiting.Remove(current);
            current = hAPICall.m_SteamAPICall;
            CallResult.waiting[current] = result => func?.Invoke((T)result, false);
        }
    }
}
