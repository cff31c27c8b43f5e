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
    /// The date picker itself: its owner shows the picked range on it and closes it.
    /// </summary>
    public class ECalendar : MonoBehaviour
    {
        public Text selectResult;

        public void SetG_ShowSelectResult(string result)
        {
            selectResult.text = result;
        }

        public void OnClickCloseCalendar(bool isCheck, GameObject go)
        {
            gameObject.SetActive(false);
        }
    }
}
