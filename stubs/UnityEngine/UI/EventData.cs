// Stand-in for Unity's event data (engine stand-in): what a UI handler is given with an event.
namespace UnityEngine.EventSystems
{
    public class BaseEventData
    {
        private readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }

        /// <summary>The event system's selection, which a pointer press moves to the pressed object.</summary>
        public GameObject selectedObject
        {
            get { return m_EventSystem.currentSelectedGameObject; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
            button = InputButton.Left;
        }

        /// <summary>The pointer's screen position, and where it was pressed.</summary>
        public Vector2 position { get; set; }

        public Vector2 pressPosition { get; set; }

        /// <summary>Movement since the last event.</summary>
        public Vector2 delta { get; set; }

        public Vector2 scrollDelta { get; set; }

        public InputButton button { get; set; }

        public bool dragging { get; set; }
    }
}
