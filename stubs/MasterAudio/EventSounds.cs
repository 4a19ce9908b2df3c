// Stand-in for the MasterAudio library (DarkTonic): the EventSounds component, which plays groups on UI and
// object events; the game only switches it on.
using UnityEngine;

namespace DarkTonic.MasterAudio
{
    public class EventSounds : MonoBehaviour { }
}
