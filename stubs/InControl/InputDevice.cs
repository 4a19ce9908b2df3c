// Stand-in for the InControl input library: a gamepad device, the InputManager that lists attached devices,
// and InControlHost, the host-facing side that plugs a device in and drives its controls.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace InControl
{
    public class InputDevice
    {
        /// <summary>The device reported when none is attached: all its controls read zero.</summary>
        public static readonly InputDevice Null = new InputDevice();

        internal readonly Dictionary<InputControlType, float> thisFrame = new Dictionary<InputControlType, float>();
        internal readonly Dictionary<InputControlType, float> held = new Dictionary<InputControlType, float>();

        public void Vibrate(float intensity) { }

        internal float GetValue(InputControlType control) =>
            thisFrame.TryGetValue(control, out var v) || held.TryGetValue(control, out v) ? v : 0f;

        public bool AnyButtonIsPressed => thisFrame.Concat(held).Any(kv => IsButton(kv.Key) && kv.Value != 0f);

        private static bool IsButton(InputControlType c) =>
            c >= InputControlType.Action1 || c == InputControlType.RightStickButton ||
            c == InputControlType.LeftBumper || c == InputControlType.RightBumper;
    }

    public static class InputManager
    {
        private static readonly List<InputDevice> devices = new List<InputDevice>();
        internal static InputDevice activeDevice;

        public static readonly ReadOnlyCollection<InputDevice> Devices = devices.AsReadOnly();

        /// <summary>The device last used, else the first attached one, else InputDevice.Null.</summary>
        public static InputDevice ActiveDevice => activeDevice ?? (devices.Count > 0 ? devices[0] : InputDevice.Null);

        public static event Action<InputDevice> OnDeviceAttached;
        // The host never unplugs its device.
        public static event Action<InputDevice> OnDeviceDetached;

        internal static void Attach(InputDevice device)
        {
            devices.Add(device);
            OnDeviceAttached?.Invoke(device);
        }
    }

    /// <summary>
    /// Host-facing: what a plugged-in controller would give. Call ClearFrame after every frame, so one-frame
    /// controls go back to rest; held controls stay.
    /// </summary>
    public static class InControlHost
    {
        /// <summary>Sets a control of the first attached device (a device is attached if none is) for this frame.</summary>
        public static void SetControl(InputControlType control, float value) => Device(value).thisFrame[control] = value;

        /// <summary>Holds a control of that device at value until it is held at 0.</summary>
        public static void Hold(InputControlType control, float value)
        {
            if (value != 0f) Device(value).held[control] = value;
            else Device(value).held.Remove(control);
        }

        static InputDevice Device(float value)
        {
            InputDevice device;
            if (InputManager.Devices.Count > 0) device = InputManager.Devices[0];
            else InputManager.Attach(device = new InputDevice());
            if (value != 0f) InputManager.activeDevice = device;
            return device;
        }

        public static void ClearFrame()
        {
            foreach (var device in InputManager.Devices) device.thisFrame.Clear();
        }
    }
}
