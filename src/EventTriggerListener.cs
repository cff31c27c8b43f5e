/*
 * Attaches to a GameObject as an EventTrigger subclass and turns Unity EventSystem pointer and
 * selection callbacks into plain delegate calls. The calls pass the owning GameObject instead of
 * the event data. Callers get the component through Get, which reuses an existing one or adds a
 * new one, and then assign handlers to the public delegate fields. Each override invokes its field
 * only when the field is non-null, so events with no handler are ignored.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class EventTriggerListener : EventTrigger
{

    /// <summary>  
    /// 代理类型  
    /// </summary>  
    /// <param name="go"></param>  
    public delegate void VoidDelegate(GameObject go);

    /// <summary>  
    /// 单击  
    /// </summary>  
    public VoidDelegate onClick;

    /// <summary>  
    /// 按下  
    /// </summary>  
    public VoidDelegate onDown;

    /// <summary>  
    /// 进入  
    /// </summary>  
    public VoidDelegate onEnter;

    /// <summary>  
    /// 退出  
    /// </summary>  
    public VoidDelegate onExit;

    /// <summary>  
    /// 抬起  
    /// </summary>  
    public VoidDelegate onUp;

    /// <summary>  
    /// 选择  
    /// </summary>  
    public VoidDelegate onSelect;

    /// <summary>  
    /// 取消选择  
    /// </summary>  
    public VoidDelegate onDeSelect;

    /// <summary>  
    /// 更新选择  
    /// </summary>  
    public VoidDelegate onUpdateSelect;

    /// <summary>
    /// Returns the listener already on go, or adds one, so repeated calls for the same object share
    /// one component; assigning a field with = replaces any earlier handler, while += chains them.
    /// </summary>
    public static EventTriggerListener Get(GameObject go)
    {
        EventTriggerListener listener = go.GetComponent<EventTriggerListener>();
        if (listener == null) listener = go.AddComponent<EventTriggerListener>();
        return listener;
    }

    #region  继承EventTrigger  

    /// <summary>
    /// The event data is dropped here and in every override below: handlers receive only this
    /// component's gameObject, so they cannot read pointer position or button.
    /// </summary>
    public override void OnPointerClick(PointerEventData eventData)
    {
        if (onClick != null) onClick(gameObject);
    }

    public override void OnPointerDown(PointerEventData eventData)
    {
        if (onDown != null) onDown(gameObject);
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
        if (onEnter != null) onEnter(gameObject);
    }

    public override void OnPointerExit(PointerEventData eventData)
    {
        if (onExit != null) onExit(gameObject);
    }

    public override void OnPointerUp(PointerEventData eventData)
    {
        if (onUp != null) onUp(gameObject);
    }

    public override void OnSelect(BaseEventData eventData)
    {
        if (onSelect != null) onSelect(gameObject);
    }

    public override void OnDeselect(BaseEventData eventData)
    {
        if (onDeSelect != null) onDeSelect(gameObject);
    }

    /// <summary>
    /// The EventSystem sends this to the selected object on each of its updates, so onUpdateSelect
    /// runs repeatedly for as long as the object stays selected.
    /// </summary>
    public override void OnUpdateSelected(BaseEventData eventData)
    {
        if (onUpdateSelect != null) onUpdateSelect(gameObject);
    }

    #endregion


} 
