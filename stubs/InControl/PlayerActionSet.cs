// Stand-in for the InControl input library: action sets, actions bound to keys, mouse controls and device
// controls, and two-axis actions. A set brings its actions up to date once a frame, when first read in a new
// Time.frameCount: each action's value is the strongest of its bindings, and "pressed this frame" compares it
// with the value of the update before. The set reports which kind of binding gave the last new input.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace InControl
{
    public abstract class PlayerActionSet
    {
        private readonly List<PlayerAction> actions = new List<PlayerAction>();
        private readonly List<PlayerTwoAxisAction> twoAxisActions = new List<PlayerTwoAxisAction>();
        private int frame = -1;

        /// <summary>The device whose controls the actions read; null means InputManager.ActiveDevice.</summary>
        public InputDevice Device { get; set; }

        private BindingSourceType lastInputType;

        public event Action<BindingSourceType> OnLastInputTypeChanged;

        protected PlayerAction CreatePlayerAction(string name)
        {
            var action = new PlayerAction(this);
            actions.Add(action);
            return action;
        }

        protected PlayerTwoAxisAction CreateTwoAxisPlayerAction(PlayerAction negativeXAction, PlayerAction positiveXAction,
            PlayerAction negativeYAction, PlayerAction positiveYAction)
        {
            var action = new PlayerTwoAxisAction(this, negativeXAction, positiveXAction, negativeYAction, positiveYAction);
            twoAxisActions.Add(action);
            return action;
        }

        internal void Refresh()
        {
            if (frame == Time.frameCount) return;
            frame = Time.frameCount;
            var device = Device ?? InputManager.ActiveDevice;
            var inputType = lastInputType;
            foreach (var action in actions)
                if (action.Update(device)) inputType = action.LastInputType;
            foreach (var action in twoAxisActions) action.Update();
            if (inputType == lastInputType) return;
            lastInputType = inputType;
            OnLastInputTypeChanged?.Invoke(inputType);
        }
    }

    public class PlayerAction
    {
        private readonly PlayerActionSet owner;
        private readonly List<BindingSource> bindings = new List<BindingSource>();
        private float value, lastValue;

        internal PlayerAction(PlayerActionSet owner) => this.owner = owner;

        /// <summary>The kind of binding that last started this action.</summary>
        public BindingSourceType LastInputType { get; private set; }

        public float Value { get { owner.Refresh(); return value; } }
        public bool IsPressed => Value != 0f;
        public bool WasPressed => Value != 0f && lastValue == 0f;

        public void AddDefaultBinding(Key key) => bindings.Add(new KeyBindingSource(key));
        public void AddDefaultBinding(Mouse control) => bindings.Add(new MouseBindingSource(control));
        public void AddDefaultBinding(InputControlType control) => bindings.Add(new DeviceBindingSource(control));

        public void ClearBindings() => bindings.Clear();

        // True when the action starts from rest this update.
        internal bool Update(InputDevice device)
        {
            lastValue = value;
            value = 0f;
            BindingSource source = null;
            foreach (var binding in bindings)
            {
                float v = binding.GetValue(device);
                if (v > value) { value = v; source = binding; }
            }
            if (source == null || lastValue != 0f) return false;
            LastInputType = source.BindingSourceType;
            return true;
        }
    }

    public class PlayerTwoAxisAction
    {
        private readonly PlayerActionSet owner;
        private readonly PlayerAction negativeX, positiveX, negativeY, positiveY;
        private Vector2 value, lastValue;

        internal PlayerTwoAxisAction(PlayerActionSet owner, PlayerAction negativeX, PlayerAction positiveX, PlayerAction negativeY, PlayerAction positiveY)
        {
            this.owner = owner;
            this.negativeX = negativeX;
            this.positiveX = positiveX;
            this.negativeY = negativeY;
            this.positiveY = positiveY;
        }

        public float Sensitivity { get; set; } = 1f;

        /// <summary>Positive X is right, positive Y is up; the length is at most one.</summary>
        public Vector2 Value { get { owner.Refresh(); return value; } }
        public Vector2 LastValue { get { owner.Refresh(); return lastValue; } }
        public float X => Value.x;
        public float Y => Value.y;

        public static implicit operator Vector2(PlayerTwoAxisAction action) => action.Value;

        internal void Update()
        {
            lastValue = value;
            float x = (positiveX.Value - negativeX.Value) * Sensitivity, y = (positiveY.Value - negativeY.Value) * Sensitivity;
            float length = Mathf.Sqrt(x * x + y * y);
            value = length > 1f ? new Vector2(x / length, y / length) : new Vector2(x, y);
        }
    }
}
