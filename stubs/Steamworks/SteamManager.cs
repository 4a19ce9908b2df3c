// Stand-in for Steamworks.NET's SteamManager sample script: the object that keeps the Steam client up and runs
// its callbacks every frame. Here the client is always reported initialized; asking for it creates the
// object, as the sample does.
using Steamworks;
using UnityEngine;

public class SteamManager : MonoBehaviour
{
    private static SteamManager instance;

    private static SteamManager Instance
    {
        get
        {
            if (instance == null)
            {
                var go = new GameObject("SteamManager");
                DontDestroyOnLoad(go);
                instance = go.AddComponent<SteamManager>();
            }
            return instance;
        }
    }

    public static bool Initialized => Instance != null;

    private void Update() => SteamAPI.RunCallbacks();
}
