// Stand-in for the InControl input library: binding sources, what an action reads its value from. Keys, mouse
// buttons and the scroll wheel (one direction each) come from the engine's Input; device controls from the action
// set's device.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public abstract class BindingSource : InputControlSource
    {
        public abstract BindingSourceType BindingSourceType { get; }
        public abstract float GetValue(InputDevice inputDevice);
        public bool GetState(InputDevice inputDevice) => GetValue(inputDevice) != 0f;
    }

    public class KeyBindingSource : BindingSource
    {
        private readonly List<KeyCode> keyCodes = new List<KeyCode>();

        public KeyBindingSource(Key key)
        {
            string[] names = key == Key.Shift ? new[] { "LeftShift", "RightShift" }
                : key >= Key.Key1 && key <= Key.Key4 ? new[] { "Alpha" + key.ToString().Substring(3) }
                : new[] { key.ToString() };
            foreach (var name in names)
                if (Enum.TryParse(name, out KeyCode code)) keyCodes.Add(code);
        }

        public override BindingSourceType BindingSourceType => BindingSourceType.KeyBindingSource;
        public override float GetValue(InputDevice inputDevice) =>
            keyCodes.Exists(Input.GetKey) ? 1f : 0f;
    }

    public class MouseBindingSource : BindingSource
    {
        public MouseBindingSource(Mouse control) => Control = control;

        public Mouse Control { get; }
        public override BindingSourceType BindingSourceType => BindingSourceType.MouseBindingSource;

        public override float GetValue(InputDevice inputDevice)
        {
            switch (Control)
            {
                case Mouse.LeftButton: return Input.GetMouseButton(0) ? 1f : 0f;
                case Mouse.RightButton: return Input.GetMouseButton(1) ? 1f : 0f;
                case Mouse.PositiveScrollWheel: return Mathf.Max(0f, Input.mouseScrollDelta.y);
                case Mouse.NegativeScrollWheel: return Mathf.Max(0f, -Input.mouseScrollDelta.y);
                default: return 0f;
            }
        }
    }

    public class DeviceBindingSource : BindingSource
    {
        public DeviceBindingSource(InputControlType control) => Control = control;

        public InputControlType Control { get; }
        public override BindingSourceType BindingSourceType => BindingSourceType.DeviceBindingSource;
        public override float GetValue(InputDevice inputDevice) => inputDevice == null ? 0f : inputDevice.GetValue(Control);
    }

    /// <summary>Options for listening for a new binding (the game declares a listener but never listens).</summary>
    public class BindingListenOptions { }
}
