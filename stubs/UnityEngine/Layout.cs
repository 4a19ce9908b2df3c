// Stand-in for the engine (UnityEngine.UI): layout components. The game only requires them on its objects;
// nothing is laid out because nothing is drawn.
namespace UnityEngine.UI
{
    public class GridLayoutGroup : EventSystems.UIBehaviour { }
    public class ContentSizeFitter : EventSystems.UIBehaviour { }
}
