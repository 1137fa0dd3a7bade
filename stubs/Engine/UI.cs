// Stand-in for the Unity engine (not Unity): UnityEngine.Events, UnityEngine.EventSystems and the
// UnityEngine.UI components the app uses. Nothing is drawn; the components keep their state and raise
// their events as Unity's do (Button only when interactable, Toggle and InputField on change, a
// ToggleGroup keeping one toggle on, ScrollRect on moves).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;
using UnityEngine.Events;

namespace UnityEngine.Events
{
    /// <summary>
    /// Keeps each UI component's state and raises its events without drawing anything, and several
    /// members here take simpler types or skip checks that Unity's components make.
    /// </summary>
    public delegate void UnityAction();
    public delegate void UnityAction<T0>(T0 arg0);

    /// <summary>Runtime listeners are not serialized, so a copy made by Instantiate starts with none.</summary>
    [Serializable]
    public abstract class UnityEventBase
    {
        [NonSerialized] internal List<Delegate> listeners = new List<Delegate>();
        public void RemoveAllListeners() => listeners.Clear();
    }
    [Serializable]
    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => listeners.Add(call);
        public void Invoke() { foreach (UnityAction l in listeners.ToArray()) l(); }
    }
    [Serializable]
    public class UnityEvent<T0> : UnityEventBase
    {
        public void AddListener(UnityAction<T0> call) => listeners.Add(call);
        public void Invoke(T0 arg0) { foreach (UnityAction<T0> l in listeners.ToArray()) l(arg0); }
    }
}

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
        public bool IsActive() => isActiveAndEnabled;
    }

    public class BaseEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
        public Vector2 delta { get; set; }
        public bool dragging { get; set; }
        public GameObject pointerPress { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }

    public static class ExecuteEvents
    {
        /// <summary>Calls every handler of type T on the object, as Unity's event system does.</summary>
        static T[] Handlers<T>(GameObject go) => go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.isActiveAndEnabled).ToArray();

        public static bool Execute<T>(GameObject target, BaseEventData data, Action<T, BaseEventData> functor) where T : IEventSystemHandler
        {
            var handlers = Handlers<T>(target);
            foreach (var h in handlers)
                try { functor(h, data); } catch (Exception e) { Debug.LogException(e); }
            return handlers.Length > 0;
        }
        /// <summary>The object itself or its nearest ancestor that handles T.</summary>
        public static GameObject GetEventHandler<T>(GameObject root) where T : IEventSystemHandler
        {
            for (var t = root?.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Length > 0) return t.gameObject;
            return null;
        }
        public static readonly Action<IPointerClickHandler, BaseEventData> pointerClickHandler = (h, d) => h.OnPointerClick((PointerEventData)d);
        public static readonly Action<IBeginDragHandler, BaseEventData> beginDragHandler = (h, d) => h.OnBeginDrag((PointerEventData)d);
        public static readonly Action<IDragHandler, BaseEventData> dragHandler = (h, d) => h.OnDrag((PointerEventData)d);
        public static readonly Action<IEndDragHandler, BaseEventData> endDragHandler = (h, d) => h.OnEndDrag((PointerEventData)d);
    }
}

namespace UnityEngine
{
    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField] float m_Alpha = 1;
        [SerializeField] bool m_Interactable = true;
        [SerializeField] bool m_BlocksRaycasts = true;
        [SerializeField] bool m_IgnoreParentGroups;
        public float alpha { get => m_Alpha; set => m_Alpha = Mathf.Clamp01(value); }
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        public bool blocksRaycasts { get => m_BlocksRaycasts; set => m_BlocksRaycasts = value; }
        public bool ignoreParentGroups { get => m_IgnoreParentGroups; set => m_IgnoreParentGroups = value; }
    }

    public sealed class Canvas : Behaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        [SerializeField] Color m_Color = Color.white;
        public virtual Color color { get => m_Color; set => m_Color = value; }
        public RectTransform rectTransform => transform as RectTransform;
        /// <summary>Nothing is drawn, so a fade has nothing to change.</summary>
        public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) { }
    }
    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Text : MaskableGraphic
    {
        [SerializeField] string m_Text = "";
        [SerializeField] int m_FontSize = 14;
        public virtual string text { get => m_Text; set => m_Text = value ?? ""; }
        public int fontSize { get => m_FontSize; set => m_FontSize = value; }
        /// <summary>No font is rendered: a character is fontSize wide (a wide one, fontSize; a narrow one, half).</summary>
        public float preferredWidth => m_Text.Split('\n').Max(l => l.Sum(ch => ch < 128 ? fontSize / 2f : fontSize));
    }

    public class Image : MaskableGraphic
    {
        public enum Type { Simple, Filled }
        /// <summary>
        /// Only Simple and Filled exist here, so Filled is 1, while Unity's Image.Type also has
        /// Sliced and Tiled and gives Filled the value 3.
        /// </summary>
        [SerializeField] Type m_Type;
        [SerializeField] float m_FillAmount = 1;
        public Type type { get => m_Type; set => m_Type = value; }
        public float fillAmount { get => m_FillAmount; set => m_FillAmount = Mathf.Clamp01(value); }
    }

    public class RawImage : MaskableGraphic
    {
        [SerializeField] Texture m_Texture;
        public Texture texture { get => m_Texture; set => m_Texture = value; }
    }

    public class Selectable : UIBehaviour
    {
        [SerializeField] bool m_Interactable = true;
        public bool interactable { get => m_Interactable; set => m_Interactable = value; }
        /// <summary>Interactable and not under a CanvasGroup that turns interaction off.</summary>
        public bool IsInteractable()
        {
            if (!m_Interactable) return false;
            for (var t = transform; t != null; t = t.parent)
            {
                var g = t.GetComponent<CanvasGroup>();
                if (g != null && g.enabled && !g.interactable) return false;
                if (g != null && g.ignoreParentGroups) break;
            }
            return true;
        }
        /// <summary>Keyboard focus: there is no keyboard; the host types into a field directly.</summary>
        public virtual void Select() { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }
        [SerializeField] ButtonClickedEvent m_OnClick = new ButtonClickedEvent();
        public ButtonClickedEvent onClick { get => m_OnClick; set => m_OnClick = value; }
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }
        [SerializeField] bool m_IsOn;
        [SerializeField] ToggleGroup m_Group = null;
        [SerializeField] ToggleEvent m_OnValueChanged = new ToggleEvent();
        public ToggleEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        /// <summary>In a group that allows no switch-off, the one toggle on stays on; turning one on turns the others off.</summary>
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value || !value && m_Group != null && !m_Group.allowSwitchOff) return;
                m_IsOn = value;
                if (value && m_Group != null) m_Group.NotifyToggleOn(this);
                m_OnValueChanged.Invoke(m_IsOn);
            }
        }
        internal ToggleGroup group => m_Group;
        internal void SwitchOff()
        {
            if (!m_IsOn) return;
            m_IsOn = false;
            m_OnValueChanged.Invoke(false);
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        [SerializeField] bool m_AllowSwitchOff = false;
        public bool allowSwitchOff => m_AllowSwitchOff;
        internal void NotifyToggleOn(Toggle on)
        {
            var top = transform;
            while (top.parent != null) top = top.parent;
            // Scans every toggle under the same root, inactive ones included, while Unity's group
            // reaches only the toggles registered with it, and a toggle leaves that list when it
            // is disabled.
            foreach (var t in top.gameObject.GetComponentsInChildren<Toggle>(true))
                if (t != on && t.group == this) t.SwitchOff();
        }
    }

    public class InputField : Selectable
    {
        /// <summary>
        /// The four members here are numbered 0 to 3, while Unity's larger ContentType gives
        /// IntegerNumber, Password and Pin other values.
        /// </summary>
        public enum ContentType { Standard, IntegerNumber, Password, Pin }
        public enum InputType { Standard, Password }
        public enum LineType { SingleLine, MultiLineNewline }
        [Serializable] public class OnChangeEvent : UnityEvent<string> { }
        [Serializable] public class SubmitEvent : UnityEvent<string> { }

        [SerializeField] string m_Text = "";
        [SerializeField] int m_CharacterLimit;
        [SerializeField] ContentType m_ContentType;
        [SerializeField] InputType m_InputType;
        [SerializeField] LineType m_LineType;
        [SerializeField] bool m_ReadOnly;
        [SerializeField] OnChangeEvent m_OnValueChanged = new OnChangeEvent();
        [SerializeField] SubmitEvent m_OnEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public SubmitEvent onEndEdit { get => m_OnEndEdit; set => m_OnEndEdit = value; }
        public int characterLimit { get => m_CharacterLimit; set { m_CharacterLimit = value; text = m_Text; } }
        public ContentType contentType
        {
            get => m_ContentType;
            set
            {
                m_ContentType = value;
                m_InputType = value == ContentType.Password || value == ContentType.Pin ? InputType.Password : InputType.Standard;
                text = m_Text;
            }
        }
        public InputType inputType { get => m_InputType; set => m_InputType = value; }
        public LineType lineType { get => m_LineType; set => m_LineType = value; }
        public bool readOnly { get => m_ReadOnly; set => m_ReadOnly = value; }

        public string text
        {
            get => m_Text;
            set
            {
                // Unlike Unity's setter, which strips newlines and tabs from a SingleLine field,
                // this one keeps them.
                value = value ?? "";
                if (m_ContentType == ContentType.IntegerNumber || m_ContentType == ContentType.Pin)
                    value = new string(value.Where((c, i) => char.IsDigit(c) || c == '-' && i == 0 && m_ContentType == ContentType.IntegerNumber).ToArray());
                if (m_CharacterLimit > 0 && value.Length > m_CharacterLimit) value = value.Substring(0, m_CharacterLimit);
                if (m_Text == value) return;
                m_Text = value;
                m_OnValueChanged.Invoke(value);
            }
        }
        /// <summary>
        /// Empty here, since there is no label, while Unity's rebuilds the shown text at once.
        /// </summary>
        public void ForceLabelUpdate() { }
        /// <summary>What the keyboard's "done" does: the edit ends with the current text.</summary>
        public void EndEdit() => m_OnEndEdit.Invoke(m_Text);
    }

    /// <summary>
    /// Normalized positions fire onValueChanged; a drag moves them by its distance over the part of
    /// the content outside the viewport, and past the ends while dragging (elastic), back on release.
    /// </summary>
    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public enum MovementType { Unrestricted, Elastic, Clamped }
        [Serializable] public class ScrollRectEvent : UnityEvent<Vector2> { }
        [SerializeField] RectTransform m_Content;
        [SerializeField] RectTransform m_Viewport;
        [SerializeField] bool m_Horizontal = true;
        [SerializeField] bool m_Vertical = true;
        [SerializeField] MovementType m_MovementType = MovementType.Elastic;
        [SerializeField] Vector2 m_Normalized = new Vector2(0, 1);
        [SerializeField] ScrollRectEvent m_OnValueChanged = new ScrollRectEvent();

        public RectTransform content { get => m_Content; set => m_Content = value; }
        public RectTransform viewport { get => m_Viewport; set => m_Viewport = value; }
        public bool horizontal { get => m_Horizontal; set => m_Horizontal = value; }
        public bool vertical { get => m_Vertical; set => m_Vertical = value; }
        public ScrollRectEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public Vector2 velocity { get; set; }

        public Vector2 normalizedPosition
        {
            get => m_Normalized;
            set
            {
                if (m_Normalized == value) return;
                m_Normalized = value;
                m_OnValueChanged.Invoke(value);
            }
        }
        public float horizontalNormalizedPosition { get => m_Normalized.x; set => normalizedPosition = new Vector2(value, m_Normalized.y); }
        public float verticalNormalizedPosition { get => m_Normalized.y; set => normalizedPosition = new Vector2(m_Normalized.x, value); }
        public void StopMovement() => velocity = Vector2.zero;

        RectTransform View => m_Viewport != null ? m_Viewport : (RectTransform)transform;
        float Range(int axis)
        {
            float hidden = (m_Content != null ? m_Content.rect.size[axis] : 0) - View.rect.size[axis];
            return hidden > 0 ? hidden : View.rect.size[axis];
        }

        public virtual void OnBeginDrag(PointerEventData eventData) => StopMovement();
        public virtual void OnDrag(PointerEventData eventData)
        {
            if (!IsActive()) return;
            var p = m_Normalized;
            if (m_Horizontal) p.x -= eventData.delta.x / Range(0);
            if (m_Vertical) p.y -= eventData.delta.y / Range(1);
            if (m_MovementType == MovementType.Clamped) p = new Vector2(Mathf.Clamp01(p.x), Mathf.Clamp01(p.y));
            normalizedPosition = p;
        }
        public virtual void OnEndDrag(PointerEventData eventData)
        {
            // The return happens in one step on release, while Unity's Elastic movement eases back
            // over the following frames.
            if (m_MovementType != MovementType.Unrestricted)
                normalizedPosition = new Vector2(Mathf.Clamp01(m_Normalized.x), Mathf.Clamp01(m_Normalized.y));
        }
    }

    /// <summary>A left-to-right slider: a drag moves the value by its distance over the slider's width.</summary>
    public class Slider : Selectable, IBeginDragHandler, IDragHandler
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }
        [SerializeField] float m_Value;
        [SerializeField] float m_MaxValue = 1;
        [SerializeField] bool m_WholeNumbers;
        [SerializeField] SliderEvent m_OnValueChanged = new SliderEvent();
        float dragFrom, dragX;
        public float value
        {
            get => m_Value;
            set
            {
                // No minValue here: the range is fixed at 0 to m_MaxValue, while Unity's Slider
                // clamps between a settable minValue and maxValue.
                value = Mathf.Clamp(value, 0, m_MaxValue);
                if (m_WholeNumbers) value = (float)Math.Round(value);
                if (m_Value == value) return;
                m_Value = value;
                m_OnValueChanged.Invoke(value);
            }
        }
        public void OnBeginDrag(PointerEventData eventData) => (dragFrom, dragX) = (m_Value, eventData.position.x);
        public void OnDrag(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) value = dragFrom + (eventData.position.x - dragX) / ((RectTransform)transform).rect.width * m_MaxValue;
        }
    }

    /// <summary>
    /// The option texts come from a layout file, "|" between them. A tap opens the list: a child "Dropdown List"
    /// with a Toggle "Item i: text" an option; flipping one picks it (caption, onValueChanged) and closes the list.
    /// </summary>
    public class Dropdown : Selectable, IPointerClickHandler
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }
        [SerializeField] string m_Options = "";
        [SerializeField] Text m_CaptionText;
        [SerializeField] int m_Value;
        [SerializeField] DropdownEvent m_OnValueChanged = new DropdownEvent();
        public DropdownEvent onValueChanged { get => m_OnValueChanged; set => m_OnValueChanged = value; }
        public string options { get => m_Options; set { m_Options = value; RefreshShownValue(); } }
        public Text captionText { get => m_CaptionText; set { m_CaptionText = value; RefreshShownValue(); } }
        public int value
        {
            get => m_Value;
            set
            {
                // Nothing clamps the value here, so a value past the last option makes
                // RefreshShownValue throw once a caption is set, while Unity's Dropdown clamps the
                // value to the range of its options.
                if (m_Value == value) return;
                m_Value = value;
                RefreshShownValue();
                m_OnValueChanged.Invoke(value);
            }
        }
        public void RefreshShownValue()
        {
            if (m_CaptionText != null) m_CaptionText.text = m_Options.Split('|')[m_Value];
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (!IsActive() || !IsInteractable() || transform.Find("Dropdown List") != null) return;
            var list = new GameObject("Dropdown List");
            list.transform.SetParent(transform, false);
            var texts = m_Options.Split('|');
            for (int i = 0; i < texts.Length; i++)
            {
                var item = new GameObject("Item " + i + ": " + texts[i]);
                item.transform.SetParent(list.transform, false);
                var toggle = item.AddComponent<Toggle>();
                toggle.isOn = i == m_Value;
                int index = i;
                toggle.onValueChanged.AddListener(on => { DestroyImmediate(list); value = index; });
            }
        }
    }

    public class CanvasScaler : UIBehaviour
    {
        public float matchWidthOrHeight { get; set; }
    }
    public class GraphicRaycaster : UIBehaviour { }
    public class Mask : UIBehaviour { }
    public class RectMask2D : UIBehaviour { }
    public abstract class LayoutGroup : UIBehaviour
    {
    }
    public class GridLayoutGroup : LayoutGroup
    {
        [SerializeField] Vector2 m_CellSize = new Vector2(100, 100);
        public Vector2 cellSize { get => m_CellSize; set => m_CellSize = value; }
    }
    public class ContentSizeFitter : UIBehaviour
    {
        public enum FitMode { Unconstrained, PreferredSize }
        [SerializeField] FitMode m_HorizontalFit;
        [SerializeField] FitMode m_VerticalFit;
        public FitMode horizontalFit { get => m_HorizontalFit; set => m_HorizontalFit = value; }
        public FitMode verticalFit { get => m_VerticalFit; set => m_VerticalFit = value; }
    }
}
