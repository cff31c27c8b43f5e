/*
 * Mirrors the on/off state of a Toggle and/or an ALROVO.EToggle on the same GameObject onto two
 * other objects: ActiveObject is shown while on and Invalidation while off. Awake finds both
 * components, subscribes OnValueChange to each and applies the starting state, while RefreshVis
 * re-applies it from etog only. When isShowColor is set, the Toggle's Image is also tinted with
 * the active or inactive color.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// UGUI的Toggle脚本增强
/// </summary>
public class UToggleSupplement : MonoBehaviour
{
    [HideInInspector] public Toggle tog;
    [HideInInspector] public ALROVO.EToggle etog;

    /// <summary>
    /// 指定一个选中时激活的目标Obj
    /// </summary>
    public GameObject ActiveObject;


    /// <summary>
    /// 指定一个选中时反注册的拖拽解绑事件
    /// </summary>
    public GameObject Invalidation;

    public bool isShowColor;

    /// <summary>
    /// 选中是显示的颜色
    /// </summary>
    public Color _ActiveColor = Color.white;

    /// <summary>
    /// Stores the color and repaints tog's Image at once only when tog exists and is currently on;
    /// an Image component must sit on the toggle's GameObject.
    /// </summary>
    public Color ActiveColor
    {
        set
        {
            _ActiveColor = value;
            if (tog && tog.isOn)
            {
                tog.gameObject.GetComponent<Image>().color = _ActiveColor;
            }
        }
    }

    /// <summary>
    /// 未选中是显示的颜色
    /// </summary>
    public Color _DisactiveColor = Color.gray;

    public Color DisactiveColor
    {
        set
        {
            _DisactiveColor = value;
            // Repaints only when tinting is in use and the toggle is off, so a toggle that is on
            // keeps its active color.
            if (isShowColor && tog && !tog.isOn)
            {
                tog.gameObject.GetComponent<Image>().color = _DisactiveColor;
            }
        }
    }

    void Awake()
    {
        tog = gameObject.GetComponent<Toggle>();
        etog = gameObject.GetComponent<ALROVO.EToggle>();
        if (tog != null || etog != null)
        {
            if (tog != null)
            {
                tog.onValueChanged.AddListener(OnValueChange);
                if (ActiveObject)
                {
                    ActiveObject.SetActive(tog.isOn);
                }

                if (Invalidation)
                {
                    Invalidation.SetActive(!tog.isOn);
                }
            }
            // When both components exist, etog is applied second, so its isOn decides the starting
            // visibility.
            if (etog != null)
            {
                etog.onValueChanged.AddListener(OnValueChange);
                if (ActiveObject)
                {
                    ActiveObject.SetActive(etog.isOn);
                }
                if (Invalidation)
                {
                    Invalidation.SetActive(!etog.isOn);
                }
            }
        }
    }
    /// <summary>
    /// Does nothing when there is no EToggle, even if a Toggle is present.
    /// </summary>
    public void RefreshVis()
    {
        if (etog != null)
        {
            if (ActiveObject)
            {
                ActiveObject.SetActive(etog.isOn);
            }
            if (Invalidation)
            {
                Invalidation.SetActive(!etog.isOn);
            }
        }
    }

    /// <summary>
    /// 按钮事件改变事件
    /// </summary>
    /// <param name="value"></param>
    public void OnValueChange(bool value)
    {
        if (ActiveObject != null)
        {
            ActiveObject.gameObject.SetActive(value);
        }

        if (Invalidation != null)
        {

            Invalidation.gameObject.SetActive(!value);
        }
        // Only tog's Image is tinted; a change raised by etog still switches the objects but
        // leaves the color alone.
        if (isShowColor && tog)
        {
            Color c = value ? _ActiveColor : _DisactiveColor;
            tog.gameObject.GetComponent<Image>().color = c;
        }


    }
}
