/*
 * Holds the settings of one UI window: its GameObject, show state, type, load mode, resource name,
 * effect, layer, priority and destroy data.
 */
using System;
using UnityEngine;

namespace Client.Utils
{
    public class WindowObject
    {
        //UI对象(如果有的话)
        public GameObject windowObject = null;

        ////UI状态(用来描述是否显示)
        public UI_STATE state = UI_STATE.HIDE;

        //UI类型(描述属于哪种界面)
        public WINDOWOBJECT_TYPE type;

        //加载方式: 1.静态    2.动态
        public UILOAD_MODE loadMode;

        //资源(路径或者名字)
        public string res;

        //显示效果(描述要用哪种显示方式)
        public SHOW_EFFECT effect;

        public bool isDestroy;

        public int destoryTimeID = -1;

        public SHOW_LAYER layer;

        public SHOW_PRIORIY prioriy;

        /// <summary>
        /// The constructor leaves state at HIDE, effect at its default, isDestroy false and
        /// destoryTimeID at -1.
        /// </summary>
        public WindowObject(WINDOWOBJECT_TYPE t, UILOAD_MODE m, String r, SHOW_PRIORIY p, SHOW_LAYER l)
        {
            windowObject = null;
            type = t;
            loadMode = m;
            res = r;
            prioriy = p;
            layer = l;
        }
    }
}
