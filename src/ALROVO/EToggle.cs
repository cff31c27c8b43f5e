namespace ALROVO
{
    /// <summary>
    /// EToggleB under the member names of a Unity Toggle, as the history lists and UToggleSupplement
    /// call it: setting isOn updates the visuals and fires onValueChanged when the value changes.
    /// </summary>
    public class EToggle : EToggleB
    {
        public bool isOn
        {
            get
            {
                return IsCheck;
            }
            set
            {
                if (IsCheck != value)
                {
                    SetValueNotCallBack(value);
                    onValueChanged.Invoke(value);
                }
            }
        }

        public void SetValueNotCallback(bool ischeck)
        {
            SetValueNotCallBack(ischeck);
        }
    }
}
