// Stand-in for Unity's InputField (engine stand-in): the text, its events and focus; no keyboard or caret.
// An integer field drops the characters its content type refuses whenever its text is set.
using System;
using System.Text;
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

        /// <summary>The content types the views give their fields.</summary>
        public enum ContentType
        {
            Standard = 0,
            IntegerNumber = 2
        }

        /// <summary>The Text that shows the value.</summary>
        public Text textComponent;

        [SerializeField]
        private string m_Text = string.Empty;

        [SerializeField]
        private ContentType m_ContentType = ContentType.Standard;

        public SubmitEvent onEndEdit = new SubmitEvent();

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        private bool m_HasFocus;

        /// <summary>Setting a new value (what the content type keeps of it) shows it in textComponent and invokes onValueChanged.</summary>
        public string text
        {
            get { return m_Text; }
            set
            {
                string newText = Validate(value ?? string.Empty);
                if (m_Text == newText)
                {
                    return;
                }
                m_Text = newText;
                UpdateLabel();
                onValueChanged.Invoke(m_Text);
            }
        }

        public ContentType contentType
        {
            get { return m_ContentType; }
            set { m_ContentType = value; }
        }

        // An integer keeps its digits and a minus in front.
        private string Validate(string value)
        {
            if (m_ContentType != ContentType.IntegerNumber)
            {
                return value;
            }
            StringBuilder kept = new StringBuilder();
            foreach (char c in value)
            {
                if ((c >= '0' && c <= '9') || (c == '-' && kept.Length == 0))
                {
                    kept.Append(c);
                }
            }
            return kept.ToString();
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
