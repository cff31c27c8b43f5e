/*
 * Scene-wide singleton that runs one tween at a time. Public methods build AnimationCurve fields
 * keyed to absolute Time.time, Update samples them each frame, and a delayed Invoke ends the tween
 * and frees currentAnimationObj. Any request made while currentAnimationObj is non-null is
 * ignored. The scale and move tweens share the anx curve. The class also launches an on-screen
 * keyboard executable chosen by OS version, and sets an object's EventTrigger to a single click
 * callback.
 */
using DG.Tweening;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Vectrosity;

public class Utils2 : Client.Utils.MonoSingleton<Utils2>
{
    /// <summary>
    /// X 轴动画曲线
    /// </summary>
    AnimationCurve anx;
    /// <summary>
    /// Y 轴动画曲线
    /// </summary>
    AnimationCurve any;
    /// <summary>
    /// Z 轴动画曲线
    /// </summary>
    AnimationCurve anz;

    /// <summary>
    /// 当前正在进行的动画的目标对象
    /// </summary>
    GameObject currentAnimationObj;

    public bool isRunAnimation_move = false;

    /// <summary>
    /// 是否正在处理动画中
    /// </summary>
    bool isRunAnimation = false;

    /// <summary>
    /// 是否显示
    /// </summary>
    bool showState = false;

    /// <summary>
    /// 是否动画完成后销毁
    /// </summary>
    bool isDestory;


    /// <summary>
    ///  OnKeyBoard 点击键盘后产生的响应动作
    /// </summary>
    public Action action;

    /// <summary>
    /// The curves span absolute times, so Evaluate(Time.time) gives the current value. Example:
    /// started at t=10 with time1=0.5, at t=10.25 the ease-in-out scale is 0.5.
    /// </summary>
    void Update()
    {
        if (isRunAnimation)
        {
            currentAnimationObj.transform.localScale = new Vector3(anx.Evaluate(Time.time), any.Evaluate(Time.time), anz.Evaluate(Time.time));
        }

        if (isRunAnimation_move)
        {
            // Only x follows the curve; y and z keep their current values.
            currentAnimationObj.transform.localPosition = new Vector3(anx.Evaluate(Time.time), currentAnimationObj.transform.localPosition.y, currentAnimationObj.transform.localPosition.z);
        }
    }

    /// <summary>
    /// Always grows from 0 to 1, whatever the object's current visibility.
    /// </summary>
    public void AnimationScaleADD(GameObject obj, float time1, bool isDestory)
    {
        if (currentAnimationObj != null) return;
        this.isDestory = isDestory;

        anx = AnimationCurve.EaseInOut(Time.time, 0, Time.time + time1, 1);
        any = AnimationCurve.EaseInOut(Time.time, 0, Time.time + time1, 1);
        anz = AnimationCurve.EaseInOut(Time.time, 0, Time.time + time1, 1);

        // showState is the state at the end: a grown object stays shown. The object is activated so
        // it stays visible while it grows.
        showState = true;
        obj.SetActive(true);
        currentAnimationObj = obj;
        isRunAnimation = true;

        // Ends the tween 0.01 s after the curve's last key.
        this.Invoke("cancleAnimation", time1 + 0.01f);
    }

    public void AnimationScale(GameObject obj, float time1, bool isDestory)
    {
        if (currentAnimationObj != null) return;
        this.isDestory = isDestory;

        // Hidden objects grow from 0 to 1 and visible ones shrink from 1 to 0. A grown object
        // stays active; a shrunk one is hidden at the end unless it is destroyed.
        if (!obj.activeInHierarchy)
        {
            anx = AnimationCurve.EaseInOut(Time.time, 0, Time.time + time1, 1);
            any = AnimationCurve.EaseInOut(Time.time, 0, Time.time + time1, 1);
            anz = AnimationCurve.EaseInOut(Time.time, 0, Time.time + time1, 1);
        }
        else if (obj.activeInHierarchy)
        {
            anx = AnimationCurve.EaseInOut(Time.time, 1, Time.time + time1, 0);
            any = AnimationCurve.EaseInOut(Time.time, 1, Time.time + time1, 0);
            anz = AnimationCurve.EaseInOut(Time.time, 1, Time.time + time1, 0);
        }

        // Read before SetActive(true), because after that call a hidden object would report itself
        // active. Example: a hidden object gets showState true and stays shown; a shown one gets
        // false and is hidden at the end.
        showState = !obj.activeInHierarchy;
        obj.SetActive(true);
        currentAnimationObj = obj;
        isRunAnimation = true;

        this.Invoke("cancleAnimation", time1 + 0.01f);
    }

    /// <summary>
    /// Ends a scale tween. In the destroy branch the field is not cleared, but Unity's overloaded
    /// == treats a destroyed object as null, so the guards pass once destruction takes effect.
    /// </summary>
    void cancleAnimation()
    {
        // Clears any further pending call to this method.
        this.CancelInvoke("cancleAnimation");

        isRunAnimation = false;

        if (isDestory)
        {
            GameObject.Destroy(currentAnimationObj);
        }
        else
        {
            currentAnimationObj.SetActive(showState);
            currentAnimationObj = null;
        }
    }

    /// <summary>
    /// 平滑移动
    /// </summary>
    /// <param name="obj"></param>
    /// <param name="during"></param>
    public void AnimationMove(GameObject obj, float during, float axFrom, float anxTo, Action ac)
    {

        if (currentAnimationObj != null)
        {
            return;
        }

        currentAnimationObj = obj;

        anx = AnimationCurve.EaseInOut(Time.time, axFrom, Time.time + during, anxTo);

        isRunAnimation_move = true;

        // Fires exactly at the curve end, with no margin; the snap to tempPos covers any
        // last-frame gap.
        this.Invoke("cancelAnimation_AnimationMove", during);

        // The exact end position, applied when the tween ends.
        tempPos = new Vector3(anxTo, obj.transform.localPosition.y, obj.transform.localPosition.z);

        action = ac;
    }

    public void AnimationMove(GameObject obj, float during, float axFrom, float anxTo)
    {

        if (currentAnimationObj != null)
        {
            return;
        }

        currentAnimationObj = obj;

        anx = AnimationCurve.EaseInOut(Time.time, axFrom, Time.time + during, anxTo);

        isRunAnimation_move = true;

        this.Invoke("cancelAnimation_AnimationMove", during);

        tempPos = new Vector3(anxTo, obj.transform.localPosition.y, obj.transform.localPosition.z);
    }

    //取消动画
    void cancelAnimation_AnimationMove()
    {
        this.CancelInvoke("cancelAinmation");

        // Snaps to the stored end so x equals anxTo exactly, whatever the last sampled frame gave.
        currentAnimationObj.transform.localPosition = tempPos;
        isRunAnimation_move = false;
        anx = null;
        currentAnimationObj = null;
        tempPos = Vector3.zero;
        // The callback runs after the tween state is reset.
        if (action != null)
        {
            action();
        }
        action = null;
    }

    public Vector3 tempPos = Vector3.zero;

    public enum SystemNo { None, Win7, Win8 }

    public SystemNo systemNo = SystemNo.None;

    const string keyBoardPath_win8 = "C:\\Program Files\\Common Files\\microsoft shared\\ink\\TabTip.exe";

    const string keyBoardPath_win7 = "C:\\WINDOWS\\system32\\osk.exe";

    /// <summary>
    ///  启动系统的虚拟键盘（win8.1）
    /// </summary>
    public void CallKeyBoard()
    {
        if (systemNo == SystemNo.None)
        {
            var r = System.Environment.OSVersion.Version;
            var r2 = new System.Version("6.2");
            // Example: 6.2.9200 compares greater than "6.2", whose unset build counts lower, so it
            // maps to Win8; 6.1.7601 maps to Win7.
            if (r.CompareTo(r2) >= 0)
            {
                systemNo = SystemNo.Win8;

            }
            else
            {
                systemNo = SystemNo.Win7;
            }
        }

        //win8
        if (systemNo == SystemNo.Win8)
        {
            Process.Start(keyBoardPath_win8);
        }
    }

    /// <summary>
    /// Same detection as CallKeyBoard, but it always overwrites systemNo.
    /// </summary>
    public void testVerson()
    {
        var r = System.Environment.OSVersion.Version;
        var r2 = new System.Version("6.2");
        if (r.CompareTo(r2) >= 0)
        {
            systemNo = SystemNo.Win8;

        }
        else
        {
            systemNo = SystemNo.Win7;
        }
    }

    /// <summary>
    ///  启动系统的虚拟键盘（win8.1 win7通用
    /// </summary>
    public void CallKeyBoardNew()
    {
        if (systemNo == SystemNo.None)
        {
            testVerson();
        }

        //win8
        if (systemNo == SystemNo.Win8)
        {
            Process.Start(keyBoardPath_win8);
        }
        //win7
        else if (systemNo == SystemNo.Win7)
        {
            Process.Start(keyBoardPath_win7);
        }
    }

    /// <summary>
    ///  加载按钮事件
    /// </summary>
    /// <param name="go"></param>
    /// <param name="ac"></param>
    public void AddBtnEvent(GameObject go, Action<BaseEventData> ac)
    {
        EventTrigger eventTrigger = go.gameObject.GetComponent<EventTrigger>();
        if (eventTrigger == null)
        {
            eventTrigger = go.gameObject.AddComponent<EventTrigger>();
        }
        // Replaces the whole trigger list, so earlier entries of every type are dropped; calling
        // twice leaves only the latest click handler.
        eventTrigger.triggers = new List<EventTrigger.Entry>();
        EventTrigger.Entry EventPoint = new EventTrigger.Entry();
        EventPoint.eventID = EventTriggerType.PointerClick;
        EventPoint.callback = new EventTrigger.TriggerEvent();
        // Wraps the Action in a UnityAction so it can be added as a listener.
        UnityEngine.Events.UnityAction<BaseEventData> triggerEvent = new UnityEngine.Events.UnityAction<BaseEventData>(ac);
        EventPoint.callback.AddListener(triggerEvent);
        eventTrigger.triggers.Add(EventPoint);
    }
}
