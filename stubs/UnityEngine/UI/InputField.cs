// Stand-in for Unity's InputField (engine stand-in): the text, its events and focus; no keyboard or caret.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class InputField : Selectable
    {
        [Serializable]
        public class SubmitEvent : UnityEvent<string> { }

        [Serializable]
        public class OnChangeEvent : UnityEvent<string> { }

        /// <summary>The Text that shows the value.</summary>
        public Text textComponent;

        [SerializeField]
        private string m_Text = string.Empty;

        public SubmitEvent onEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        private bool m_HasFocus;

        /// <summary>Setting a new value shows it in textComponent and invokes onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = value ?? string.Empty;
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                UpdateLabel();
                onValueChanged.Invoke(m_Text);
            }
        }

        private void UpdateLabel()
        {
            if (textComponent != null)
            {
                textComponent.text = m_Text;
            }
        }

        protected override void OnEnable()
        {
            base.OnEnable();
            UpdateLabel();
        }

        /// <summary>True while the field is the selected object.</summary>
        public bool isFocused
        {
            get { return m_HasFocus; }
        }

        public override void OnSelect(BaseEventData eventData)
        {
            base.OnSelect(eventData);
            m_HasFocus = true;
        }

        public override void OnDeselect(BaseEventData eventData)
        {
            m_HasFocus = false;
            base.OnDeselect(eventData);
        }
    }
}
