/*
 * A clickable toggle that, when its state changes, shows or hides object lists, recolours a
 * background and shows or hides a check icon. It can belong to an EToggleBGroup that gives
 * radio-style exclusivity. On a click, OnPointerClick flips the state, and setTogState applies the
 * visuals and reports to the group. The group then calls ParentCallback on each member. The other
 * checked members turn themselves off with FromGroup set, so they do not report back in turn.
 * onValueChanged fires only for clicks, not for changes made in code.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using Client.Skin;
namespace ALROVO
{
    public class EToggleB : UIBehaviour, IPointerClickHandler
    {
        [System.Serializable]
        public class ToggleEvent : UnityEvent<bool> { }
        /// <summary>
        /// Backing field for IsCheck; the setter only stores the value, so visuals change only
        /// through setTogState.
        /// </summary>
        bool isCheck = false;
        public EToggleB childEToggle;
       
        [SerializeField]
        GameObject[] disActiveObjects;

        [SerializeField]
        GameObject[] activeObjects;

        [SerializeField]
        Text toggleName;

        [SerializeField]
        Image CheckImageBg;
        public Color CheckColor = Color.red;
        public Color NormalColor = Color.white;
        /// <summary>
        /// If not empty, each state update replaces CheckColor with the colour SkinManager returns
        /// for this text.
        /// </summary>
        public string HightColorTxt = string.Empty;
        [SerializeField]
        GameObject CheckIcon;
        [SerializeField]
        EToggleBGroup group;

        public ToggleEvent onValueChanged = new ToggleEvent();

        /// <summary>
        /// A toggle that is not interactable ignores clicks; code can still set it.
        /// </summary>
        public bool interactable = true;

        public bool IsCheck
        {
            get
            {
                return isCheck;
            }
            set
            {
                if (isCheck != value)
                {
                    isCheck = value;
                }
            }
        }
      
        /// <summary>
        /// A toggle joins its group only once its Start has run, so it receives no group callbacks
        /// before then.
        /// </summary>
        protected override void Start()
        {          
            if (group)
            {
                group.AddChildTog(this);
            }
        }

        public string TogName
        {
            get
            {
                if (toggleName)
                {
                    return toggleName.text;
                }
                return string.Empty;
            }
            set
            {
                if (toggleName)
                {
                    toggleName.text = value;
                }
            }
        }       
        public void OnPointerClick(PointerEventData eventData)
        {
            if (!interactable)
            {
                return;
            }
            // In a group that does not allow all toggles to be off, a click on an already checked
            // toggle is ignored, so the only way to clear it is for another member to be checked.
            if (group != null && !group.AllSwitchOff && IsCheck)
            {
                return;
            }
            IsCheck = !IsCheck;
            setTogState(IsCheck);
            onValueChanged.Invoke(IsCheck);
        }

        /// <summary>
        /// 设置btn状态不触发入回调
        /// </summary>
        /// <param name="ischeck"></param>
        public void SetValueNotCallBack(bool ischeck)
        {
            setTogState(ischeck);
        }

        /// <summary>
        /// FromGroup is true only when the group drives the change; it stops the change being
        /// reported to the group again, which avoids a loop.
        /// </summary>
        void setTogState(bool IsCheck,bool FromGroup=false)
        {
            // Writes the parameter to the field through the property, since the parameter has the
            // same name as the property.
            this.IsCheck = IsCheck;

            if (disActiveObjects != null && disActiveObjects.Length > 0)
            {
                for (int i = 0; i < disActiveObjects.Length; i++)
                {
                    if (disActiveObjects[i])
                    {
                        disActiveObjects[i].SetActive(!isCheck);
                    }
                }
            }
            if (activeObjects != null && activeObjects.Length > 0)
            {
                for (int i = 0; i < activeObjects.Length; i++)
                {
                    if (activeObjects[i])
                    {
                        activeObjects[i].SetActive(isCheck);
                    }
                }
            }
            if (CheckImageBg)
            {
                if (!string.IsNullOrEmpty(HightColorTxt))
                {
                    CheckColor = SkinManager.instance.GetColorFromExcel(HightColorTxt);
                }
                // Recoloured on every state update, including updates that come from the group.
                CheckImageBg.color = IsCheck ? CheckColor : NormalColor;
            }
            if (CheckIcon)
            {
                CheckIcon.SetActive(isCheck);
            }
            // The group is told about every change made here, including calls through
            // SetValueNotCallBack.
            if (!FromGroup && group)
            {
                group.OnChildTogValueChage(this, isCheck);
            }
        }

        /// <summary>
        /// Called by the group for each member. The toggle that caused the change is skipped, and a
        /// toggle already in the requested state is left alone.
        /// </summary>
        public void ParentCallback(EToggleB tog, bool check)
        {
            if (IsCheck!=check&& this!=tog)
            {
                setTogState(check,true);
            }
        }

    }
}
