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
}
