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
        public static readonly InputDevice Null = new InputDevice("None");

        internal readonly Dictionary<InputControlType, float> held = new Dictionary<InputControlType, float>();
        internal readonly Dictionary<InputControlType, float> thisFrame = new Dictionary<InputControlType, float>();

        public InputDevice(string name) => Name = name;

        public string Name { get; }

        /// <summary>The last intensity asked of the rumble motors (host-facing read).</summary>
        public float VibrationIntensity { get; private set; }

        public void Vibrate(float intensity) => VibrationIntensity = intensity;

        internal float GetValue(InputControlType control) =>
            thisFrame.TryGetValue(control, out var v) || held.TryGetValue(control, out v) ? v : 0f;

        public bool AnyButtonIsPressed => held.Keys.Concat(thisFrame.Keys).Any(c => IsButton(c) && GetValue(c) != 0f);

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
        public static event Action<InputDevice> OnDeviceDetached;

        internal static void Attach(InputDevice device)
        {
            devices.Add(device);
            OnDeviceAttached?.Invoke(device);
        }

        internal static void Detach(InputDevice device)
        {
            if (!devices.Remove(device)) return;
            if (activeDevice == device) activeDevice = null;
            OnDeviceDetached?.Invoke(device);
        }
    }

    /// <summary>
    /// Host-facing: what the engine's input layer and a plugged-in controller would give. Call ClearFrame
    /// after every frame, so one-frame controls and the scroll wheel go back to rest.
    /// </summary>
    public static class InControlHost
    {
        /// <summary>The mouse scroll wheel this frame (positive is up).</summary>
        public static float MouseScroll;

        public static InputDevice AttachDevice(string name = "Gamepad")
        {
            var device = new InputDevice(name);
            InputManager.Attach(device);
            return device;
        }

        public static void DetachDevice(InputDevice device) => InputManager.Detach(device);

        /// <summary>
        /// Sets a control of the first attached device (a device is attached if none is) for this frame only,
        /// or until set again when hold is true.
        /// </summary>
        public static void SetControl(InputControlType control, float value = 1f, bool hold = false)
        {
            var device = InputManager.Devices.Count > 0 ? InputManager.Devices[0] : AttachDevice();
            if (hold) device.held[control] = value;
            else device.thisFrame[control] = value;
            if (value != 0f) InputManager.activeDevice = device;
        }

        public static void ClearFrame()
        {
            MouseScroll = 0f;
            foreach (var device in InputManager.Devices) device.thisFrame.Clear();
        }
    }
}
