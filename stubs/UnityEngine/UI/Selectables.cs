// Stand-in for the Unity engine (plain, see README): the UI's controls. A control follows the
// pointer events it is given (Normal, Highlighted, Pressed, Disabled) and calls DoStateTransition on
// each change; a click invokes Button.onClick, a change of isOn invokes Toggle.onValueChanged.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler, IPointerEnterHandler, IPointerExitHandler
    {
        protected enum SelectionState { Normal = 0, Highlighted = 1, Pressed = 2, Disabled = 3 }

        bool m_Interactable = true;
        bool m_PointerInside, m_PointerDown;

        public Graphic targetGraphic { get; set; }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }
        public SpriteState spriteState { get; set; }

        public bool interactable
        {
            get { return m_Interactable; }
            set { if (m_Interactable != value) { m_Interactable = value; Transition(false); } }
        }

        public virtual bool IsInteractable() { return m_Interactable; }

        SelectionState State
        {
            get
            {
                if (!IsInteractable()) return SelectionState.Disabled;
                if (m_PointerDown) return SelectionState.Pressed;
                return m_PointerInside ? SelectionState.Highlighted : SelectionState.Normal;
            }
        }

        void Transition(bool instant) { if (IsActive()) DoStateTransition(State, instant); }

        protected override void OnEnable() { base.OnEnable(); Transition(true); }

        protected override void OnDisable() { m_PointerDown = m_PointerInside = false; base.OnDisable(); }

        // Shows a state; nothing is drawn here.
        protected virtual void DoStateTransition(SelectionState state, bool instant) { }

        /// <summary>
        /// Any pointer button presses the control here; Unity's Selectable reacts only to the left
        /// button.
        /// </summary>
        public virtual void OnPointerDown(PointerEventData eventData) { m_PointerDown = true; Transition(false); }
        public virtual void OnPointerUp(PointerEventData eventData) { m_PointerDown = false; Transition(false); }
        public virtual void OnPointerEnter(PointerEventData eventData) { m_PointerInside = true; Transition(false); }
        public virtual void OnPointerExit(PointerEventData eventData) { m_PointerInside = false; Transition(false); }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        readonly ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick { get { return m_OnClick; } }

        /// <summary>
        /// Any button clicks here; Unity's Button ignores clicks other than the left button.
        /// </summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) m_OnClick.Invoke();
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        readonly ToggleEvent m_OnValueChanged = new ToggleEvent();
        bool m_IsOn;

        public ToggleEvent onValueChanged { get { return m_OnValueChanged; } }

        public bool isOn
        {
            get { return m_IsOn; }
            set { if (m_IsOn != value) { m_IsOn = value; m_OnValueChanged.Invoke(value); } }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsActive() && IsInteractable()) isOn = !isOn;
        }
    }

    public class Slider : Selectable
    {
        float m_Value;

        public float maxValue { get; set; } = 1f;
        /// <summary>
        /// Clamps to 0..maxValue and raises no event. Unity's Slider clamps between its minValue
        /// and maxValue, can round to whole numbers and invokes onValueChanged.
        /// </summary>
        public float value { get { return m_Value; } set { m_Value = Mathf.Clamp(value, 0f, maxValue); } }
    }

    public class ScrollRect : UIBehaviour, IBeginDragHandler, IDragHandler, IEndDragHandler
    {
        public RectTransform content { get; set; }
        public bool horizontal { get; set; } = true;
        public bool vertical { get; set; } = true;
        public Vector2 velocity { get; set; }
        public float horizontalNormalizedPosition { get; set; }
        public float verticalNormalizedPosition { get; set; }

        public void StopMovement() { velocity = Vector2.zero; }

        /// <summary>
        /// The drag handlers do nothing, so content never moves; Unity's ScrollRect drags its
        /// content.
        /// </summary>
        public virtual void OnBeginDrag(PointerEventData eventData) { }
        public virtual void OnDrag(PointerEventData eventData) { }
        public virtual void OnEndDrag(PointerEventData eventData) { }
    }
}
