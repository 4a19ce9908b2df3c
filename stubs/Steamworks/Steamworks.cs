// Stand-in for Steamworks.NET: the user stats and achievements (kept in memory), the client's UI language,
// and callbacks and call results, which are queued and handed to their handlers by SteamAPI.RunCallbacks
// (SteamManager runs it every frame). SteamHost is the host-facing side.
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

    /// <summary>Host-facing: what the Steam client would answer, and callbacks it would post.</summary>
    public static class SteamHost
    {
        public static string UILanguage = "english";
        public static int CurrentPlayers = 1;
        public static readonly Dictionary<string, int> Stats = new Dictionary<string, int>();
        public static readonly Dictionary<string, bool> Achievements = new Dictionary<string, bool>();

        internal static readonly List<Action> pending = new List<Action>();
        private static ulong lastCall;

        /// <summary>Posts a callback (e.g. GameOverlayActivated_t) to every Callback of its type at the next RunCallbacks.</summary>
        public static void Post<T>(T data) => pending.Add(() => Callback<T>.Dispatch(data));

        internal static SteamAPICall_t StartCall(object result)
        {
            var handle = new SteamAPICall_t(++lastCall);
            pending.Add(() => CallResult.Complete(handle.m_SteamAPICall, result));
            return handle;
        }
    }

    public static class SteamAPI
    {
        public static void RunCallbacks()
        {
            var now = SteamHost.pending.ToArray();
            SteamHost.pending.Clear();
            foreach (var run in now) run();
        }
    }

    public static class SteamUserStats
    {
        public static bool GetStat(string pchName, out int pData)
        {
            SteamHost.Stats.TryGetValue(pchName, out pData);
            return true;
        }

        public static bool SetStat(string pchName, int nData)
        {
            SteamHost.Stats[pchName] = nData;
            return true;
        }

        public static bool GetAchievement(string pchName, out bool pbAchieved)
        {
            SteamHost.Achievements.TryGetValue(pchName, out pbAchieved);
            return true;
        }

        public static bool SetAchievement(string pchName) => SteamHost.Achievements[pchName] = true;

        public static bool ClearAchievement(string pchName)
        {
            SteamHost.Achievements[pchName] = false;
            return true;
        }

        /// <summary>Stats live in memory only, so storing them has nothing left to do.</summary>
        public static bool StoreStats() => true;

        public static SteamAPICall_t GetNumberOfCurrentPlayers() =>
            SteamHost.StartCall(new NumberOfCurrentPlayers_t { m_bSuccess = 1, m_cPlayers = SteamHost.CurrentPlayers });
    }

    public static class SteamUtils
    {
        public static string GetSteamUILanguage() => SteamHost.UILanguage;
    }

    public sealed class Callback<T>
    {
        public delegate void DispatchDelegate(T param);

        private static readonly List<Callback<T>> all = new List<Callback<T>>();
        private readonly DispatchDelegate func;

        private Callback(DispatchDelegate func) => this.func = func;

        public static Callback<T> Create(DispatchDelegate func)
        {
            var callback = new Callback<T>(func);
            all.Add(callback);
            return callback;
        }

        internal static void Dispatch(T data)
        {
            foreach (var callback in all.ToArray()) callback.func(data);
        }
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
        public void Set(SteamAPICall_t hAPICall, APIDispatchDelegate func = null)
        {
            var handler = func ?? this.func;
            CallResult.waiting.Remove(current);
            current = hAPICall.m_SteamAPICall;
            CallResult.waiting[current] = result => handler?.Invoke((T)result, false);
        }
    }
}
