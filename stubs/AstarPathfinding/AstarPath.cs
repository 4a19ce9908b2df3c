// Stand-in for the A* Pathfinding Project: AstarPath, the scene's pathfinding core, with its graph data.
// Movement (AIPath) goes in straight lines, so scanning a graph has nothing to compute and is accepted as is.
using Pathfinding;
using UnityEngine;

public class AstarPath : MonoBehaviour
{
    public static AstarPath active;
    public AstarData data = new AstarData();

    private void Awake() => active = this;

    private void OnDestroy()
    {
        if (active == this) active = null;
    }

    public void Scan(NavGraph graphToScan = null) { }
}

namespace Pathfinding
{
    public class AstarData
    {
        public GridGraph gridGraph = new GridGraph();
    }

    public abstract class NavGraph { }

    public class GridGraph : NavGraph { }
}
