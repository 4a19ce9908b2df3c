using Steamworks;
using UnityEngine;

public class Overlay : MonoBehaviour
{

    protected Callback<GameOverlayActivated_t>
        m_GameOverlayActivated;
    private CallResult<NumberOfCurrentPlayers_t>
        m_NumberOfCurrentPlayers;

    private void OnEnable()
    {
        if (SteamManager.Initialized)
        {
            m_GameOverlayActivated = Callback<GameOverlayActivated_t>.Create(OnGameOverlayActivated);
            m_NumberOfCurrentPlayers = CallResult<NumberOfCurrentPlayers_t>.Create(OnNumberOfCurrentPlayers);
        }
    }

    private void OnGameOverlayActivated(GameOverlayActivated_t pCallback)
    {
        if (pCallback.m_bActive != 0)
        {
            if (!UnitySingleton<GameManager>.Instance.Paused)
                Time.timeScale = 0f;

            Debug.Log("Steam Overlay has been activated");

            SteamAPICall_t handle = SteamUserStats.GetNumberOfCurrentPlayers();
            m_NumberOfCurrentPlayers.Set(handle);
            Debug.Log("Called GetNumberOfCurrentPlayers()");
        }
        else
        {
            Debug.Log("Steam Overlay has been closed");
            if (!UnitySingleton<GameManager>.Instance.Paused)
                Time.timeScale = 1f;
        }
    }

    private void OnNumberOfCurrentPlayers(NumberOfCurrentPlayers_t pCallback, bool bIOFailure)
    {
        if ((pCallback.m_bSuccess != 1) | bIOFailure)
        {
            Debug.Log("There was an error retrieving the NumberOfCurrentPlayers.");
        }
        else
        {
            Debug.Log("The number of players playing your game: " + pCallback.m_cPlayers);
        }
    }

    private void Start()
    {
        if (SteamManager.Initialized)
        {
#if UNITY_EDITOR
            Debug.Log("Steam is initialized");
#endif
        }
    }

    private void Update()
    {
    }
}
