// Stand-in for the engine (UnityEngine.UI): Selectable and the controls built on it (Button, Toggle, Slider,
// Dropdown) with their colour and sprite blocks. Nothing is drawn, so transitions only keep their settings.
using System;
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor, highlightedColor;
    }

    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler
    {
        public bool interactable { get; set; } = true;
        public Graphic targetGraphic { get; set; }
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white, highlightedColor = new Color(0.9607843f, 0.9607843f, 0.9607843f, 1f) };
        public SpriteState spriteState { get; set; }

        // Also false under an enabled CanvasGroup that is not interactable.
        public bool IsInteractable()
        {
            if (!interactable) return false;
            for (var t = transform; t != null; t = t.parent)
                foreach (var g in t.GetComponents<CanvasGroup>())
                    if (g.enabled && !g.interactable) return false;
            return true;
        }

        public virtual void Select()
        {
            var system = EventSystem.current;
            if (system == null || system.alreadySelecting) return;
            system.SetSelectedGameObject(gameObject);
        }

        // A press selects the control, as the input module's pointer down does in the engine.
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            if (IsInteractable() && EventSystem.current != null) EventSystem.current.SetSelectedGameObject(gameObject, eventData);
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) onClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();

        bool m_IsOn;
        public bool isOn
        {
            get => m_IsOn;
            set { if (m_IsOn == value) return; m_IsOn = value; onValueChanged.Invoke(value); }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) isOn = !isOn;
        }
    }

    // A drag sets value; a value kept between minValue and maxValue, onValueChanged when it changes.
    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get; set; }
        public float maxValue { get; set; } = 1;

        float m_Value;
        public float value
        {
            get => m_Value;
            set
            {
                var v = Mathf.Clamp(value, minValue, maxValue);
                if (v == m_Value) return;
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    // Show builds a child "Dropdown List" with one Toggle item per option, named "Item i: text" as in the engine,
    // each a copy of the template's item (its Toggle with the calls wired on it) when there is a template;
    // picking an item sets value and closes the list. The caption text shows the chosen option.
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class OptionData
        {
            public string text;
            public OptionData(string text) { this.text = text; }
        }
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        public List<OptionData> options { get; set; } = new List<OptionData>();
        public RectTransform template { get; set; }
        public Text captionText { get; set; }
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        [NonSerialized] GameObject list;

        int m_Value;
        public int value
        {
            get => m_Value;
            set
            {
                if (value == m_Value || options.Count == 0) return;
                m_Value = Mathf.Clamp(value, 0, options.Count - 1);
                RefreshShownValue();
                onValueChanged.Invoke(m_Value);
            }
        }

        public void AddOptions(List<string> texts)
        {
            foreach (var t in texts) options.Add(new OptionData(t));
            RefreshShownValue();
        }

        public void ClearOptions()
        {
            options.Clear();
            m_Value = 0;
            RefreshShownValue();
        }

        // The caption shows the chosen option's text.
        void RefreshShownValue()
        {
            if (captionText != null) captionText.text = m_Value < options.Count ? options[m_Value].text : "";
        }

        public void Show()
        {
            if (!isActiveAndEnabled || !IsInteractable() || list != null) return;
            list = new GameObject("Dropdown List", typeof(RectTransform));
            list.transform.SetParent(transform, false);
            Toggle current = null;
            for (int i = 0; i < options.Count; i++)
            {
                int index = i;
                var toggle = template != null ? Instantiate(template.GetComponentInChildren<Toggle>(true), list.transform) : new GameObject("Item", typeof(RectTransform)).AddComponent<Toggle>();
                var item = toggle.gameObject;
                item.name = "Item " + i + ": " + options[i].text;
                item.transform.SetParent(list.transform, false);
                (toggle.GetComponentInChildren<Text>() ?? item.AddComponent<Text>()).text = options[i].text;
                toggle.isOn = i == m_Value;
                toggle.onValueChanged.AddListener(_ => { value = index; Hide(); });
                if (i == m_Value) current = toggle;
            }
            if (current != null) current.Select();
        }

        public void Hide()
        {
            if (list == null) return;
            Destroy(list);
            list = null;
            Select();
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (isActiveAndEnabled && IsInteractable()) Show();
        }
    }
}
