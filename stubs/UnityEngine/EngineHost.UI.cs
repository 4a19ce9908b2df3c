// Stand-in for the engine (UnityEngine): host-facing pointer input for the UI. The engine's input module would send
// these events from the mouse; the host names the objects instead. Events go out only while an EventSystem is enabled.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class EngineHost
    {
        static GameObject hovered;

        // A pointer click on the active object of that name: enter, down (selects it), up, click. The pointer stays
        // over the object until it moves onto another. False when there is no such object or no event system.
        public static bool Click(string objectName)
        {
            var go = Named(objectName);
            var system = EventSystem.current;
            if (go == null || system == null) return false;
            var e = Press(go, system);
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            if (e.pointerPress != null && e.pointerPress == ExecuteEvents.GetEventHandler<IPointerClickHandler>(go))
                ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerClickHandler);
            return true;
        }

        // A press on A, a drag of A's drag handler onto B and a release there: begin drag, drag, drop on B, end drag.
        public static bool Drag(string a, string b)
        {
            GameObject from = Named(a), to = Named(b);
            var system = EventSystem.current;
            if (from == null || to == null || system == null) return false;
            var e = Press(from, system);
            e.pointerDrag = ExecuteEvents.GetEventHandler<IDragHandler>(from);
            if (e.pointerDrag != null)
            {
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.beginDragHandler);
                e.dragging = true;
                e.position = to.transform.position;
                Hover(to, e);
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.dragHandler);
            }
            ExecuteEvents.Execute(e.pointerPress, e, ExecuteEvents.pointerUpHandler);
            if (e.dragging)
            {
                ExecuteEvents.ExecuteHierarchy(to, e, ExecuteEvents.dropHandler);
                ExecuteEvents.Execute(e.pointerDrag, e, ExecuteEvents.endDragHandler);
            }
            return true;
        }

        // A drag of the active slider of that name to value (kept in its range). False when there is none to drag.
        public static bool Slide(string objectName, float value)
        {
            var slider = GameObject.Find(objectName)?.GetComponent<UI.Slider>();
            if (slider == null || !slider.isActiveAndEnabled || !slider.IsInteractable()) return false;
            slider.value = value;
            return true;
        }

        // A pick on the active object of that name: a dropdown is clicked open and its item with that text clicked;
        // a toggle is clicked when it is not yet "on" or "off" as asked. False when there is nothing to pick.
        public static bool Pick(string objectName, string choice)
        {
            var go = GameObject.Find(objectName);
            if (go == null) return false;
            if (go.GetComponent<UI.Toggle>() is UI.Toggle toggle)
                return (toggle.isOn == (choice == "on")) || Click(objectName);
            if (go.GetComponent<UI.Dropdown>() is UI.Dropdown dropdown && Click(objectName))
            {
                var item = dropdown.options.FindIndex(o => o.text == choice);
                return item >= 0 && Click(objectName + "/Dropdown List/Item " + item + ": " + choice);
            }
            return false;
        }

        // Adds an editor-style call (a public method on target by name) that Instantiate carries over to clones.
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName) =>
            unityEvent.m_PersistentCalls.Add(new UnityEventBase.PersistentCall { target = target, methodName = methodName });

        // The same with the constant argument the editor can give a one-parameter method, e.g. SetActive(false).
        public static void AddPersistentListener(UnityEventBase unityEvent, Object target, string methodName, object argument) =>
            unityEvent.m_PersistentCalls.Add(new UnityEventBase.PersistentCall { target = target, methodName = methodName, hasArgument = true, argument = argument });

        // The active object of that name or path; NAME#k is the k-th of several (from 1, in the order they were made),
        // since clones share their names.
        static GameObject Named(string name)
        {
            int hash = name.LastIndexOf('#');
            if (hash < 0 || !int.TryParse(name[(hash + 1)..], out int k)) return GameObject.Find(name);
            return k < 1 ? null : GameObject.FindAll(name[..hash]).ElementAtOrDefault(k - 1);
        }

        static PointerEventData Press(GameObject go, EventSystem system)
        {
            var e = new PointerEventData(system) { position = go.transform.position };
            Hover(go, e);
            if (ExecuteEvents.GetEventHandler<ISelectHandler>(go) != system.currentSelectedGameObject)
                system.SetSelectedGameObject(null, e);
            e.pointerPress = ExecuteEvents.ExecuteHierarchy(go, e, ExecuteEvents.pointerDownHandler)
                ?? ExecuteEvents.GetEventHandler<IPointerClickHandler>(go);
            return e;
        }

        // Exit to the objects under the old hovered one that the new one is not under, enter to the new ones.
        static void Hover(GameObject go, PointerEventData e)
        {
            List<GameObject> oldChain = Chain(hovered), newChain = Chain(go);
            foreach (var o in oldChain) if (!newChain.Contains(o)) ExecuteEvents.Execute(o, e, ExecuteEvents.pointerExitHandler);
            foreach (var n in newChain) if (!oldChain.Contains(n)) ExecuteEvents.Execute(n, e, ExecuteEvents.pointerEnterHandler);
            hovered = go;
            e.pointerEnter = go;
        }

        static List<GameObject> Chain(GameObject go)
        {
            var list = new List<GameObject>();
            for (var t = go == null ? null : go.transform; t != null; t = t.parent) list.Add(t.gameObject);
            return list;
        }
    }
}
