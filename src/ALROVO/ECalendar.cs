namespace ALROVO
{
    using System;
    using UnityEngine;
    using UnityEngine.UI;
    using Client.Utils;

    /// <summary>
    /// The calendar reports the picked date and check state back with its owner id and GameObject.
    /// </summary>
    public delegate void ECalendarCallBack(int wid,DateTime time,bool isChek, GameObject go);

    /// <summary>
    /// A date picker: its owner writes the picked range into its result label and closes it.
    /// </summary>
    public class ECalendar : MonoBehaviour
    {
        public Text G_ShowSelectResult;

        public void SetG_ShowSelectResult(string text)
        {
            G_ShowSelectResult.text = text;
        }

        /// <summary>
        /// Hides the calendar when isClose is set; go is the object the calendar reported from.
        /// </summary>
        public void OnClickCloseCalendar(bool isClose, GameObject go)
        {
            gameObject.SetActive(!isClose);
        }
    }
}
