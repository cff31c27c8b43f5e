// Stand-in for Unity's Selectable and Button (engine stand-in): interactable state, selection on press, click to onClick.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color normalColor;
    }

    public class Selectable : UIBehaviour, IPointerDownHandler, ISelectHandler, IDeselectHandler
    {
        public bool interactable = true;

        public Graphic targetGraphic;

        public ColorBlock colors = new ColorBlock { normalColor = Color.white };

        /// <summary>
        /// This stub reads only the field; Unity also returns false while a parent CanvasGroup has
        /// interactable off.
        /// </summary>
        public virtual bool IsInteractable()
        {
            return interactable;
        }

        /// <summary>A left press on an interactable element selects it.</summary>
        public virtual void OnPointerDown(PointerEventData eventData)
        {
            // Unlike Unity, this stub doesn't skip selection when the navigation mode is None.
            if (eventData.button == PointerEventData.InputButton.Left && IsInteractable() && EventSystem.current != null)
            {
                EventSystem.current.SetSelectedGameObject(gameObject, eventData);
            }
        }

        public virtual void OnSelect(BaseEventData eventData) { }

        public virtual void OnDeselect(BaseEventData eventData) { }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent { }

        [SerializeField]
        private ButtonClickedEvent m_OnClick = new ButtonClickedEvent();

        public ButtonClickedEvent onClick
        {
            get { return m_OnClick; }
            set { m_OnClick = value; }
        }

        /// <summary>A left click on an active, interactable button invokes onClick.</summary>
        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button == PointerEventData.InputButton.Left && IsActive() && IsInteractable())
            {
                onClick.Invoke();
            }
        }
    }
}
