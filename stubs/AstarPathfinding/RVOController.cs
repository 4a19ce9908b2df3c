// Stand-in for the A* Pathfinding Project: RVOController, local avoidance between agents. Only switched on
// and off by the game; agents here do not steer around each other.
using UnityEngine;

namespace Pathfinding.RVO
{
    public class RVOController : MonoBehaviour { }
}
