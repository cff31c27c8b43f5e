/*
 * Keeps a registry of UI window and embedded panel types, each mapped to a resource name, load
 * mode, show priority and layer, and drives their lifetime under one root UI object that init
 * creates. Opening instantiates a window under that root, or reactivates one already loaded, marks
 * it SHOWING and runs a slide or zoom tween whose completion marks it SHOW. Closing marks it
 * HIDING, runs the reverse tween and then either deactivates or destroys it. The state field on
 * each WindowObject is what lets a late show or hide completion see that the window has since
 * changed direction. Panels are instead parented into a caller's RectTransform by LoadUI, either
 * synchronously or as a coroutine, and changes to the current, previous and closing window and to
 * a debug state dump are broadcast through Messenger.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace Client.Utils
{
    /// <summary>
    /// Its constructor fills the registry, so a type not registered there makes the open and load
    /// calls return null and the close call do nothing.
    /// </summary>
    public class ApplicationUI : Singleton<ApplicationUI>
    {
        /// <summary>
        /// Event names broadcast by the property setters below; this first one is sent when
        /// statestring changes, not when a window changes.
        /// </summary>
        public const string M_EVT_TEST_WINDOW_CHANGED = "m_evt_window_changed";
        public const string M_EVT_CUR_WINDOW_CHANGED = "m_evt_cur_window_changed";
        public const string M_EVT_CUR_WINDOW_LOADED = "m_evt_cur_window_loaded";
        public const string M_EVT_LAST_WINDOW_CHANGED = "m_evt_last_window_changed";
        public const string M_EVT_CURRENT_CLOSE_WINDOW_CHANGED = "m_evt_current_close_window_changed";

        /// <summary>
        /// Changed only through the property setters, so each change raises its event;
        /// openWindowObject moves the old current window into _lastWindow.
        /// </summary>
        private WINDOWOBJECT_TYPE _currentWindow;
        private WINDOWOBJECT_TYPE _lastWindow;
        private WINDOWOBJECT_TYPE _currentCloseWindow;

        private Canvas _mainCanvas;
        private CanvasScaler _mainCanvaseScaler;
        private GameObject _mainUIObject;

        private  zalroVex.UI.Pad.MainUI _mainUI = null;

        /// <summary>
        /// One WindowObject per type, created in the constructor and reused for the life of the
        /// singleton; its windowObject field is null while that window is not instantiated.
        /// </summary>
        private Dictionary<WINDOWOBJECT_TYPE, WindowObject> objects = new Dictionary<WINDOWOBJECT_TYPE, WindowObject>();

        /// <summary>
        /// Loaded window and panel objects; closeWindowObject treats a window as open only if its
        /// object is in this list. Deactivated windows stay listed, while destroyed ones are
        /// removed in OnHidePositionFinished.
        /// </summary>
        private List<GameObject> showObjects = new List<GameObject>();

        private List<GameObject> hideObjects = new List<GameObject>();

        /// <summary>
        /// Cached output of getState, refreshed after each show or hide completes.
        /// </summary>
        private string _statestring = string.Empty;

        public ApplicationUI()
        {
            // WINDOW entries are opened with openWindowObject and carry a priority and layer.
            // Registering a type twice throws, since AddWindowObject uses Dictionary.Add.
            AddWindowObject(WINDOWOBJECT_TYPE.COUNTDOWN, UILOAD_MODE.WINDOW, RESOURCE_ENUM.COUNTDOWN, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.PROGRESSWINDOW, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer1);
			AddWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW_START, UILOAD_MODE.WINDOW, RESOURCE_ENUM.PROGRESSWINDOW_START, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer1);
          

            AddWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOX1BUTTON, UILOAD_MODE.WINDOW, RESOURCE_ENUM.MESSAGEBOX1BUTTON, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer2);
            AddWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOX2BUTTON, UILOAD_MODE.WINDOW, RESOURCE_ENUM.MESSAGEBOX2BUTTON, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer2);

            AddWindowObject(WINDOWOBJECT_TYPE.MESSAGEBOXCHECKBOX, UILOAD_MODE.WINDOW, RESOURCE_ENUM.MESSAGEBOXCHECKBOX, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer2);
			AddWindowObject(WINDOWOBJECT_TYPE.IP_CENTERSNAPSHOT, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_CENTERSNAPSHOT, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW_LOADASSET, UILOAD_MODE.WINDOW, RESOURCE_ENUM.PROGRESSWINDOW_LOADASSET, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer1);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_MAINUI, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_MAINUI, SHOW_PRIORIY.BOTTOM, SHOW_LAYER.Layer18);

            // PART entries use NONE for priority and layer; they are placed inside a caller's
            // panel by LoadUI, and SetWindowLayer leaves their sibling order alone.
            AddWindowObject(WINDOWOBJECT_TYPE.IP_TOPMENU, UILOAD_MODE.PART, RESOURCE_ENUM.IP_TOPMENU, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_MAINCENTERUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_MAINCENTERUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_LEFT, UILOAD_MODE.PART, RESOURCE_ENUM.IP_LEFT, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_PLAYERUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_PLAYERUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_TOPSWITCHMMENUUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_TOPSWITCHMMENUUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_USERUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_USERUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_HELPUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_HELPUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_PEOPLEMASK, UILOAD_MODE.PART, RESOURCE_ENUM.IP_PEOPLEMASK, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_GRAPH, UILOAD_MODE.PART, RESOURCE_ENUM.IP_GRAPH, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_SENSORSTATUSUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_SENSORSTATUSUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SCREENDATAUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_SCREENDATAUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SCREENDATAUI_SIMPLE, UILOAD_MODE.PART, RESOURCE_ENUM.IP_SCREENDATAUI_SIMPLE, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SCREENDATAUI_REVIEW, UILOAD_MODE.PART, RESOURCE_ENUM.IP_SCREENDATAUI_REVIEW, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SCREENDATAUI_COMPARE, UILOAD_MODE.PART, RESOURCE_ENUM.IP_SCREENDATAUI_COMPARE, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_TRAINDATAUI, UILOAD_MODE.PART, RESOURCE_ENUM.IP_TRAINDATAUI, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_TRAINDATAUI_SIMPLE, UILOAD_MODE.PART, RESOURCE_ENUM.IP_TRAINDATAUI_SIMPLE, SHOW_PRIORIY.NONE, SHOW_LAYER.NONE);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_UPDATESOFTWARE, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_UPDATESOFTWARE, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_ACTIVEWND, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_ACTIVEWND, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SWINGMISSED, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SWINGMISSED, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            // The shadow overlays added by showWindowObjectEffect instantiate the same resource
            // directly and are not tracked through this entry.
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SHADOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SHADOW, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_KEYBOARD, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_KEYBOARD, SHOW_PRIORIY.HIGHEST, SHOW_LAYER.Layer2);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SELECTRADARWINDOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SELECTRADARTYPE, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_TESTDATACOMMENTWINDOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_TESTDADACOMMENT, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SIMPLECOMMENT, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SETTINGSWINDOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SETTINGSWINDOW, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_CALIBRATATION, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_CALIBRATATION, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, UILOAD_MODE.WINDOW, RESOURCE_ENUM.HISTORYLIST, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW_SWING, UILOAD_MODE.WINDOW, RESOURCE_ENUM.HISTORYLIST_SWING, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_HELPTIPS, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_HELPTIPS, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SELECTUSER, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SELECTUSER, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SELECTCLUB, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SELECTCLUB, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SELECTTESTTYPE, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SELECTTESTTYPE, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_CONFIGSENSOR, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_CONFIGSENSOR, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_BACKUP_SENSOR_PASSWD, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_BACKUP_SENSOR_PASSWD, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_BACKUP_SENSOR_STEPS, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_BACKUP_SENSOR_STEPS, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_FIRMWARE_UPDATE, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_FIRMWARE_UPDATE, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SENSOR_STTEADY_CALI, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SENSOR_STTEADY_CALI, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SENSOR_ROTATION_CALI, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SENSOR_ROTATION_CALI, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_CHECKSENSER, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_CHECKSENSER, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);

            AddWindowObject(WINDOWOBJECT_TYPE.IP_STUDENTMODETYPEBOX, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_STUDENTMODETYPEBOX, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_SELECTHANDEDNESS, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_SELECTHANDEDNESS, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
            AddWindowObject(WINDOWOBJECT_TYPE.IP_ZALROVEXPROMODETYPEBOX, UILOAD_MODE.WINDOW, RESOURCE_ENUM.IP_ZALROVEXPROMODETYPEBOX, SHOW_PRIORIY.MIDDLE, SHOW_LAYER.Layer1);
        }

        /// <summary>
        /// Builds one line per registered type with its type, last requested effect and state, in
        /// dictionary enumeration order; the result becomes the debug snapshot held in statestring.
        /// </summary>
        public string getState()
        {
            string s= string.Empty ;

            foreach (var obj in objects)
            {
                s = s + string.Format("T:{0}______E:{1}______S:{2}", obj.Value.type, obj.Value.effect, obj.Value.state) + "\n";
            }


            return s;
        }

        public string statestring
        {
            get
            {
                return  _statestring;
            }
            set
            {
                // Comparing first means an identical snapshot raises no event, so listeners only
                // hear about real changes.
                if ( _statestring != value)
                {
                    _statestring = value;
                       Messenger.Broadcast(M_EVT_TEST_WINDOW_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }



        /// <summary>
        /// Assigning the same window again raises nothing; openWindowObject assigns lastWindow
        /// before this so the previous value is not lost.
        /// </summary>
        public WINDOWOBJECT_TYPE currentWindow
        {
            get
            {
                return _currentWindow;
            }
            set
            {
                if (_currentWindow != value)
                {
                    _currentWindow = value;
                    Messenger.Broadcast(M_EVT_CUR_WINDOW_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }


        /// <summary>
        /// Write-only: the value is not stored, and every assignment broadcasts
        /// M_EVT_CUR_WINDOW_LOADED with the type as its argument, even when it repeats.
        /// </summary>
        public WINDOWOBJECT_TYPE currentLoadedWindow
        {
            set
            {                
                Messenger<WINDOWOBJECT_TYPE>.Broadcast(M_EVT_CUR_WINDOW_LOADED, value, MessengerMode.DONT_REQUIRE_LISTENER);
            }

        }


        public WINDOWOBJECT_TYPE lastWindow
        {
            get
            {
                return _lastWindow;
            }
            set
            {
                if (_lastWindow != value)
                {
                    _lastWindow = value;
                    Messenger.Broadcast(M_EVT_LAST_WINDOW_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }

        /// <summary>
        /// Set by closeWindowObject when a close actually starts, before the hide effect runs.
        /// </summary>
        public WINDOWOBJECT_TYPE currentCloseWindow
        {
            get
            {
                return _currentCloseWindow;
            }
            set
            {
                if (_currentCloseWindow != value)
                {
                    _currentCloseWindow = value;
                    Messenger.Broadcast(M_EVT_CURRENT_CLOSE_WINDOW_CHANGED, MessengerMode.DONT_REQUIRE_LISTENER);
                }
            }
        }

        /// <summary>
        /// Assigned only in init's instantiate branch.
        /// </summary>
        public Canvas MainCanvas
        {
            get
            {
                return _mainCanvas;
            }
        }

        /// <summary>
        /// Creates the root UI object once. The mainUIObject getter first searches the scene for an
        /// object named MainRootUI, so an existing root is reused and only logged. Otherwise the
        /// IP_MAINROOTUI resource is instantiated, given a DontDestroyer component and moved to the
        /// origin, and its Canvas and CanvasScaler are cached; in the reuse branch those cached
        /// fields are not assigned.
        /// </summary>
        public void init()
        {
            if (mainUIObject == null)
            {
                MonoSingleton< LogManager>.Instance.info("UI init...");
                mainUIObject = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_MAINROOTUI);
                Common.AddComponent<DontDestroyer>(mainUIObject);

                mainUIObject.transform.position = new Vector3(0, 0);
                _mainCanvas = mainUIObject.GetComponent<Canvas>();
                _mainCanvaseScaler = mainUIObject.GetComponent<CanvasScaler>();
                MonoSingleton<LogManager>.Instance.error("Screen width :{0}  height:{1} ",  ClientConfig.width, ClientConfig.height);
            }
            else
            {
                MonoSingleton<LogManager>.Instance.info("MainUIRoot is not null");
            }
        }

        /// <summary>
        /// Lazy lookup: while the cached reference is null, or points to a destroyed object
        /// (Unity's == null is true for those), each get searches the scene by name again.
        /// </summary>
        public GameObject mainUIObject
        {
            get
            {
                if (_mainUIObject == null)
                {
                    _mainUIObject = GameObject.Find("MainRootUI");
                }

                return _mainUIObject;
            }
            set
            {
                _mainUIObject = value;
            }
        }

		public zalroVex.UI.Pad.MainUI mainUI
		{
			get
            {
                return _mainUI;
            }
            set
			{
                _mainUI = value;
            }
		}

        /// <summary>
        /// Resolves the resource enum to its name once, at registration, so later loads use the
        /// string stored in WindowObject.res.
        /// </summary>
        private void AddWindowObject(WINDOWOBJECT_TYPE type, UILOAD_MODE mode, RESOURCE_ENUM res, SHOW_PRIORIY prioriy, SHOW_LAYER layer)
        {
            objects.Add(type, new WindowObject(type, mode, ResourceDefine.GetResourceName(res), prioriy, layer));
        }

        /// <summary>
        /// Instantiates into the caller's reference only when it is empty, so calling it for a
        /// loaded window does nothing. On a failed load the reference stays null and an error is
        /// logged. The init message uses DontRequireReceiver, so a window without that handler
        /// raises no error.
        /// </summary>
        private void openWindow(ref GameObject obj, string resName)
        {
            if (obj != null)
                return;

            obj = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(resName);
            if (obj == null)
            {
                MonoSingleton<LogManager>.Instance.error("ui resource is null  {0}", resName);
                return;
            }

            obj.SendMessage("onInitializeGameObject", SendMessageOptions.DontRequireReceiver); 
        }
        /// <summary>
        /// Sends the teardown message before Destroy so scripts on the window can still react, then
        /// clears the caller's reference. Passing obj.windowObject by ref is what empties the
        /// registry entry and lets the next open instantiate afresh.
        /// </summary>
        private void closeWindow(ref GameObject obj)
        {
            if (obj == null)
                return;
            obj.SendMessage("onDestroyGameObject", SendMessageOptions.DontRequireReceiver);
            GameObject.Destroy(obj);
            obj = null;
        }

        /// <summary>
        /// Returns null both for an unregistered type and for a registered window that is not
        /// currently instantiated.
        /// </summary>
        public GameObject getWindowObject(WINDOWOBJECT_TYPE type)
        {
            if (objects.ContainsKey(type))
            {
                WindowObject tmp = objects[type];
                return tmp.windowObject;
            }
            return null;
        }

        public WindowObject getWindowObjectByType(WINDOWOBJECT_TYPE type)
        {
            if (objects.ContainsKey(type))
            {
                WindowObject tmp = objects[type];
                return tmp;
            }
            return null;
        }

        /// <summary>
        /// Null when the window is not loaded or has no component of type T.
        /// </summary>
        public T getWindowObject<T>(WINDOWOBJECT_TYPE type) where T : Component
        {
            GameObject obj = getWindowObject(type);
            if (obj != null)
            {
                return obj.GetComponent<T>();
            }
            return null;
        }


        /// <summary>
        /// Opens a registered window and returns its object, or null for an unregistered type.
        /// History is updated first: lastWindow takes the old currentWindow, so opening A and then
        /// B leaves lastWindow A and currentWindow B, while reopening B sets lastWindow to B. The
        /// effect is stored on the entry because the show coroutine reads it from there.
        /// </summary>
        public GameObject openWindowObject(WINDOWOBJECT_TYPE type, SHOW_EFFECT effect,bool isShadow=false,bool isNeenCloseShadow=true)
        {
            MonoSingleton<LogManager>.Instance.error("openWindowObject " + type);
            if (objects.ContainsKey(type))
            {
                lastWindow = currentWindow;
                currentWindow = type;
                WindowObject obj = objects[type];
                obj.effect = effect;
                // Already instantiated: a window in SHOW or NONE is returned as it is, without
                // rerunning an effect, while any other state such as HIDING or HIDE is reactivated
                // and shown again.
                if (obj.windowObject != null)
                {
                    if (obj.state != UI_STATE.NONE && obj.state != UI_STATE.SHOW)
                    {
                        if (!obj.windowObject.activeInHierarchy)
                        {
                            obj.windowObject.SetActive(true);
                        }
                        // A window still in HIDING has its hide tween stopped, and its pending
                        // hide completion is skipped once the state is no longer HIDING.
                        obj.windowObject.GetComponent<RectTransform>().DOKill();
                        obj.state = UI_STATE.SHOWING;
                        Common.StartCoroutine(showWindowObjectEffect(obj, type, isShadow, isNeenCloseShadow));
                    }
                    return obj.windowObject;
                }

                // First open: the object is instantiated and parented to the root UI object. It is
                // listed in showObjects so it can later be closed, and it stays SHOWING until its
                // effect completes.
                openWindow(ref obj.windowObject ,obj.res);
                obj.windowObject.transform.SetParent(mainUIObject.transform);
                showObjects.Add(obj.windowObject);
                obj.state = UI_STATE.SHOWING;
                Common.StartCoroutine(showWindowObjectEffect(obj, type ,isShadow, isNeenCloseShadow));
                return obj.windowObject;

            }

            return null;
        }



        /// <summary>
        /// Computes a sibling index for a window from its priority bucket and layer and applies it
        /// with SetSiblingIndex. Windows with NONE priority or layer, or with no instantiated
        /// object, are left untouched.
        /// </summary>
        private void SetWindowLayer(WINDOWOBJECT_TYPE type)
        {
            WindowObject curobj = getWindowObjectByType(type);

            List<WindowObject> high = new List<WindowObject>();
            List<WindowObject> middle = new List<WindowObject>();
            List<WindowObject> low = new List<WindowObject>();
            if (curobj != null && curobj.windowObject != null)
            {
                if (curobj.prioriy == SHOW_PRIORIY.NONE || curobj.layer == SHOW_LAYER.NONE)
                {
                    return;
                }
                // 分属性
                foreach (var obj in objects)
                {
                    // The window being placed is skipped so it does not count itself.
                    if (obj.Value.type == curobj.type)
                        continue;
                    // Only entries in SHOW or NONE state are counted; windows that are
                    // mid-transition are ignored.
                    if (obj.Value.state == UI_STATE.SHOW || obj.Value.state == UI_STATE.NONE)
                    {
                        if (obj.Value.prioriy == SHOW_PRIORIY.BOTTOM)
                        {
                            high.Add(obj.Value);
                        }
                        else if (obj.Value.prioriy == SHOW_PRIORIY.MIDDLE)
                        {
                            middle.Add(obj.Value);
                        }
                        else if (obj.Value.prioriy == SHOW_PRIORIY.HIGHEST)
                        {
                            high.Add(obj.Value);
                        }

                    }
                }
                // 比较优先级
                int pos = 0;
                // pos starts after the counts of the lower buckets, then grows by one for each
                // window in the same bucket whose layer value is greater than or equal to this
                // one. Example: with two middle entries, and three high entries of which two have
                // a layer value not below the current one, a HIGHEST window gets index 2 + 2 = 4.
                if (curobj.prioriy == SHOW_PRIORIY.BOTTOM)
                {
                    for (int i = 0; i < low.Count; i++)
                    {
                        if (curobj.layer <= low[i].layer)
                        {
                            pos++;
                        }
                    }
                }
                else if (curobj.prioriy == SHOW_PRIORIY.MIDDLE)
                {
                    pos += low.Count;
                    for (int i = 0; i < middle.Count; i++)
                    {
                        if (curobj.layer <= middle[i].layer)
                        {
                            pos++;
                        }
                    }
                }
                else if (curobj.prioriy == SHOW_PRIORIY.HIGHEST)
                {
                    pos += low.Count;
                    pos += middle.Count;
                    for (int i = 0; i < high.Count; i++)
                    {
                        if (curobj.layer <= high[i].layer)
                        {
                            pos++;
                        }
                    }
                }
                // The index orders the window among the children of its own parent.
                curobj.windowObject.GetComponent<RectTransform>().SetSiblingIndex(pos);
            }
        }


        /// <summary>
        /// Runs straight through to its yield break. It only starts tweens and registers their
        /// callbacks, and OnShowPositionFinished, started from a callback or directly, is what
        /// marks the window SHOW.
        /// </summary>
        private IEnumerator showWindowObjectEffect(WindowObject obj, WINDOWOBJECT_TYPE type, bool isShadow = false, bool isNeenCloseShadow = true)
		{
			RectTransform rect = obj.windowObject.GetComponent<RectTransform>();

			// Optional dimming overlay, instantiated fresh from the IP_SHADOW resource on each
			// show. Its Canvas sorting order is set one below the window's, so a window at order
			// 10 gets a shadow at 9 and the shadow draws just beneath it. It is then parented into
			// the window and stretched to fill it.
			GameObject Shadow = null;
			if (isShadow == true) {
				openWindow (ref Shadow, ResourceDefine.GetResourceName (RESOURCE_ENUM.IP_SHADOW));

                Shadow.GetComponent<Canvas>().overrideSorting = true;
                Shadow.GetComponent<Canvas>().sortingOrder = rect.GetComponent<Canvas>().sortingOrder-1;

                if (Shadow != null && Shadow.transform != null) {
					Shadow.transform.parent = obj.windowObject.transform;
                    RectTransform rts = Shadow.GetComponent<RectTransform>();
                    rts.anchorMin = new Vector2(0,0);
                    rts.offsetMax = new Vector2(0,0);
                    rts.anchorMax = new Vector2(1.0f, 1);
                    rts.offsetMin = new Vector2(0, 0);
                    rts.pivot = new Vector2(0.5f, 0.5f);
                    rts.localPosition=Vector3.zero;
                    rts.localScale = Vector3.one;

                        // The overlay's inner Shadow button starts disabled, so taps during the
                        // opening tween do nothing. With isNeenCloseShadow it is enabled at once
                        // and told which window type it belongs to; the slide, zoom and NONE paths
                        // also enable it once the window has arrived.
                        Shadow.transform.FindChild("Shadow").gameObject.GetComponent<Button>().enabled= false;
                    if (isNeenCloseShadow)
                    {
                        Shadow.transform.FindChild("Shadow").gameObject.GetComponent<Button>().enabled = true;
                        Shadow.transform.FindChild("Shadow").gameObject.GetComponent<zalroVex.UI.Pad.ShadowButton>().WndType = type;

                    }


                }
			}


            // Slides in horizontally from half the screen width away to x = 0 over 0.35 s, keeping
            // y and z. With a resolution width of 1920, a left show starts at x = -960 and a right
            // show at x = 960.
            if (obj.effect == SHOW_EFFECT.LEFTMOVESHOW || obj.effect == SHOW_EFFECT.RIGHTMOVESHOW)
            {
                float posY =rect.localPosition.y;
                float posZ = rect.localPosition.z;

                float posX =  -ApplicationState.current.resolution.x /2;
                if (obj.effect == SHOW_EFFECT.RIGHTMOVESHOW)
                {
                    posX = ApplicationState.current.resolution.x / 2;
                }
                rect.localPosition = new Vector3(posX, posY, posZ);
                Tween tween = rect.DOLocalMove(new Vector3(0, posY, posZ), 0.35f, false);
                tween.SetEase(Ease.OutExpo);
                tween.OnComplete(() =>
                {
                    Common.StartCoroutine(OnShowPositionFinished(obj.type));
                    if (isShadow == true)
                    {
                        Shadow.transform.FindChild("Shadow").gameObject.GetComponent<Button>().enabled = true;
                    }
                });
            }
            else if (obj.effect == SHOW_EFFECT.ZOOM)
            {
                // Keeps the current scale as the target, snaps to half size and grows back over
                // 0.23 s, so a window at scale 1 goes from 0.5 to 1.
                Vector3 srcV = rect.localScale;
                Vector3 tarV = new Vector3(srcV.x, srcV.y, srcV.z);
                rect.localScale = Vector3.one * 0.5f;
                Tween tween = rect.DOScale(tarV, 0.23f);
                tween.SetEase(Ease.OutExpo);
                tween.OnComplete(() =>
                {
                    Common.StartCoroutine(OnShowPositionFinished(obj.type));
                    if (isShadow == true)
                    {
                        Shadow.transform.FindChild("Shadow").gameObject.GetComponent<Button>().enabled = true;
                    }
                });
            }
            else if (obj.effect == SHOW_EFFECT.FADE)
            {
                // No tween runs for FADE; the window is marked shown at once.
                Common.StartCoroutine(OnShowPositionFinished(obj.type));
            }
            else if (obj.effect == SHOW_EFFECT.NONE)
            {
                // NONE completes immediately and enables the shadow button in the same call.
                Common.StartCoroutine(OnShowPositionFinished(obj.type));
                if (isShadow == true)
                {
                    Shadow.transform.FindChild("Shadow").gameObject.GetComponent<Button>().enabled = true;
                }
            }
            yield break;
        }

        /// <summary>
        /// Receives the window type boxed as object and casts it back. It marks the entry SHOW,
        /// notifies the window's scripts, and refreshes the debug snapshot, which broadcasts only
        /// if the snapshot changed.
        /// </summary>
        private IEnumerator OnShowPositionFinished(object o)
        {
            WINDOWOBJECT_TYPE type = (WINDOWOBJECT_TYPE)o;
            if (objects.ContainsKey(type))
            {
                WindowObject obj = objects[type];
                obj.state = UI_STATE.SHOW;

				obj.windowObject.SendMessage("OnShowPositionFinished", SendMessageOptions.DontRequireReceiver); 
            }

            statestring= getState();
            yield break;
        }

        /// <summary>
        /// Typed wrapper: null for an unregistered type or when the opened object has no T.
        /// </summary>
        public T openWindowObject<T>(WINDOWOBJECT_TYPE type, SHOW_EFFECT effect, bool isShadow = false, bool isNeenCloseShadow = true) where T : Component
        {
            GameObject obj = openWindowObject(type, effect,isShadow, isNeenCloseShadow);
            if (obj != null)
            {
                return obj.GetComponent<T>();
            }
            return null;
        }

        /// <summary>
        /// Starts closing a window; nothing happens for an unregistered type or a window not in
        /// showObjects. A close proceeds from any state other than HIDE or HIDING, and also from
        /// HIDE when isDestroy asks to destroy a window that was only deactivated. A second close
        /// while HIDING, or a non-destroying close of a HIDE window, is ignored. isDestroy and
        /// effect are stored on the entry because the hide completion reads them later.
        /// </summary>
        public void closeWindowObject(WINDOWOBJECT_TYPE type, SHOW_EFFECT effect = SHOW_EFFECT.NONE, bool isDestroy = true)
        {
            MonoSingleton<LogManager>.Instance.error("closeWindowObject " + type.ToString());
            if (objects.ContainsKey(type))
            {
                WindowObject obj = objects[type];
                // 判断是否已打开
                if (!showObjects.Contains(obj.windowObject))
                {
                    return;
                }
                if ((obj.state != UI_STATE.HIDE && obj.state != UI_STATE.HIDING) || (obj.state == UI_STATE.HIDE && isDestroy))
                {
                    currentCloseWindow = type;
                    obj.state = UI_STATE.HIDING;
                    obj.isDestroy = isDestroy;
                    obj.effect = effect;

                    // 隐藏窗口淡出动画
                    if (obj != null)
                    {
                        hideWindowObjectEffect(obj);
                    }
                }
            }
        }
        /// <summary>
        /// Does no work; the registry is built in the constructor and the root object in init.
        /// </summary>
        public override void initialize()
        {
        }

        // 隐藏界面动画
        private void hideWindowObjectEffect(WindowObject obj)
        {
            // An entry with no object only logs and returns, without starting any transition.
            if (obj.windowObject == null)
            {
                MonoSingleton<LogManager>.Instance.error("hideWindowObjectEffect obj.windowObject is null   {0}", obj.type);
                return;
            }
            // A direct child named Shadow is removed first, so the dimming goes at the start of
            // the hide. SetActive(false) hides it this frame, since Destroy only takes effect at
            // the end of the frame.
            Transform shadowG = obj.windowObject.transform.FindChild("Shadow");
            if (shadowG)
            {
                shadowG.gameObject.SetActive(false);
                GameObject.Destroy(shadowG.gameObject);
            }
            
            RectTransform rect = obj.windowObject.GetComponent<RectTransform>();
            // A show tween still running is stopped, so its completion cannot mark the closing
            // window SHOW.
            rect.DOKill();
           
            // Slide-out targets for a resolution width of 1920: LEFTMOVEHIDE goes to -1000,
            // RIGHTMOVEHIDE to 1220, MOSTLEFTMOVEHIDE to -600 and MOSTRIGHTMOVEHIDE to 600, each
            // over 0.35 s with y and z kept.
            if (obj.effect == SHOW_EFFECT.LEFTMOVEHIDE || obj.effect == SHOW_EFFECT.RIGHTMOVEHIDE||obj.effect==SHOW_EFFECT.MOSTLEFTMOVEHIDE|| obj.effect == SHOW_EFFECT.MOSTRIGHTMOVEHIDE)
            {
                float posY = rect.localPosition.y;
                float posZ = rect.localPosition.z;

                float posX = ApplicationState.current.resolution.x / 2 + 40;
                if (obj.effect == SHOW_EFFECT.RIGHTMOVEHIDE)
                {
                    posX = ApplicationState.current.resolution.x / 2 + 260;
                }
                else if (obj.effect == SHOW_EFFECT.MOSTLEFTMOVEHIDE)
                {
                    posX = -600;
                }
                else if (obj.effect == SHOW_EFFECT.MOSTRIGHTMOVEHIDE)
                {
                    posX = 600;
                }
                else if (obj.effect == SHOW_EFFECT.LEFTMOVEHIDE)
                {
                    posX = -ApplicationState.current.resolution.x / 2 - 40;
                }
                Tween tween = rect.DOLocalMove(new Vector3(posX, posY, posZ), 0.35f, false);
                tween.SetEase(Ease.OutExpo);
                // Completion comes from a TimeCallManager call after the same 0.35 s, not from the
                // tween's OnComplete. Its id is kept in destoryTimeID, which
                // OnHidePositionFinished resets to -1 on destroy.
                obj.destoryTimeID = TimeCallManager.GetInstance().addTimeCall(0.35f, OnHidePositionFinished, obj.type);
            }
            else if (obj.effect == SHOW_EFFECT.FADE)
            {
                
            }
            else if (obj.effect == SHOW_EFFECT.ZOOM)
            {
                // Shrinks to half size over 0.2 s, then starts the hide completion.
                Tween tween = rect.DOScale(Vector3.one * 0.5f, 0.2f);
                tween.SetEase(Ease.OutExpo);
                tween.OnComplete(() =>
                {
                    Common.StartCoroutine(OnHidePositionFinished(obj.type));
                    if (shadowG)
                    {
                        GameObject.Destroy(shadowG.gameObject);
                    }
                });
            }
            else if (obj.effect == SHOW_EFFECT.NONE)
            {
                // NONE finishes at once, with no tween.
                Common.StartCoroutine(OnHidePositionFinished(obj.type));
               
            }
        }

        /// <summary>
        /// Finishes a hide. The HIDING check drops completions that arrive after the window was
        /// reopened, when its state is already SHOWING or SHOW. With isDestroy the window is
        /// notified, removed from showObjects and destroyed, and the entry's reference is cleared
        /// so the next open loads it again. Otherwise it is only deactivated and stays listed, so a
        /// later open reactivates it.
        /// </summary>
        private IEnumerator OnHidePositionFinished(object o)
        {
            WINDOWOBJECT_TYPE type = (WINDOWOBJECT_TYPE)o;
            if (objects.ContainsKey(type))
            {
                WindowObject obj = objects[type];
                if (obj.state != UI_STATE.HIDING)
                {
                    yield break;
                }
                if (obj.isDestroy)
                {
                    obj.state = UI_STATE.HIDE;
                    obj.destoryTimeID = -1;
                    obj.windowObject.SendMessage("onHidePositionFinished", SendMessageOptions.DontRequireReceiver);
                    showObjects.Remove(obj.windowObject);
                    closeWindow(ref obj.windowObject);
                }
                else
                {
                    obj.state = UI_STATE.HIDE;
                    obj.windowObject.SetActive(false);
                }
            }

            statestring = getState();
            yield break;
        }

        /// <summary>
        /// Synchronously loads a panel into the given parent and returns its component T. On first
        /// load the object is listed in showObjects, stretched to fill the parent and marked SHOW
        /// at once, with no effect. A panel already loaded is returned without being reparented or
        /// reset, so rect is then ignored. Returns null for an unregistered type or a missing T.
        /// </summary>
        public T LoadUI<T>(WINDOWOBJECT_TYPE type, RectTransform rect) where T : Component
        {
            if (objects.ContainsKey(type))
            {
                WindowObject obj = objects[type];
                obj.effect = SHOW_EFFECT.NONE;
				if (obj.windowObject == null)
                {
                   openWindow(ref obj.windowObject, obj.res);
                    showObjects.Add(obj.windowObject);
                    
                        obj.windowObject.transform.SetParent(rect);
                        RectTransform rectTransform = obj.windowObject.GetComponent<RectTransform>();

                    // This panel keeps its localPosition and gets a right-middle pivot (1, 0.5);
                    // the other panels are centred and moved to the parent's origin.
                    if (type == WINDOWOBJECT_TYPE.IP_TOPSWITCHMMENUUI)
                    {
                        rectTransform.pivot = new Vector2(1, 0.5f);
                        rectTransform.anchorMin = (new Vector2(0, 0));
                        rectTransform.anchorMax = (new Vector2(1, 1));
                        rectTransform.offsetMax = (new Vector2(0, 0));
                        rectTransform.offsetMin = (new Vector2(0, 0));
                        rectTransform.localScale = Vector3.one;
                    }
                    else
                    {
                        rectTransform.anchorMin = (new Vector2(0, 0));
                        rectTransform.offsetMax = (new Vector2(0, 0));
                        rectTransform.anchorMax = (new Vector2(1, 1));
                        rectTransform.offsetMin = (new Vector2(0, 0));
                        rectTransform.pivot = (new Vector2(0.5f, 0.5f));
                        rectTransform.localPosition = Vector3.zero;
                        rectTransform.localScale = Vector3.one;
                    }
                    obj.state = UI_STATE.SHOW;
                }
                if (obj.windowObject != null)
                {
                    return obj.windowObject.GetComponent<T>();
                }
            }
            return null;
        }

        /// <summary>
        /// Asynchronous variant: runs LoadUI_impl through Common's coroutine starter and returns
        /// the Coroutine so a caller can yield on it. The result is handed back through param.param
        /// as the WindowObject entry, not as the GameObject.
        /// </summary>
        public Coroutine LoadUI(WINDOWOBJECT_TYPE type, RectTransform rect, CoroutineParam param)
        {
            return Common.StartCoroutine(LoadUI_impl(type, rect, param));
        }

        /// <summary>
        /// For an unregistered type or a failed load, param is left as it was. An entry that is
        /// already loaded is handed back at once, with no reparenting.
        /// </summary>
        IEnumerator LoadUI_impl(WINDOWOBJECT_TYPE type, RectTransform rect, CoroutineParam param)
        {
            if (objects.ContainsKey(type))
            {
                WindowObject obj = objects[type];
                obj.effect = SHOW_EFFECT.NONE;
                if (obj.windowObject == null)
                {

                    if (obj.windowObject != null)
                        yield break;

                     CoroutineParam objParam = new CoroutineParam();
                    // Waits while ResourceManager instantiates the resource; the object is then
                    // read from objParam.param.
                    yield return MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(obj.res, objParam);

                    obj.windowObject = objParam.param as GameObject;
                    if (obj.windowObject == null)
                    {
                        MonoSingleton<LogManager>.Instance.error("ui resource is null  {0}", obj.res);
                        yield break;
                    }

                    // Sends the same init message as openWindow, then applies the same fill-parent
                    // layout as LoadUI<T>, without the special pivot used there for
                    // IP_TOPSWITCHMMENUUI.
                    obj.windowObject.SendMessage("onInitializeGameObject", SendMessageOptions.DontRequireReceiver);

                    
               


                    showObjects.Add(obj.windowObject);
                    obj.windowObject.transform.SetParent(rect);
                    RectTransform rectTransform = obj.windowObject.GetComponent<RectTransform>();
                    rectTransform.anchorMin = (new Vector2(0, 0));
                    rectTransform.offsetMax = (new Vector2(0, 0));
                    rectTransform.anchorMax = (new Vector2(1, 1));
                    rectTransform.offsetMin = (new Vector2(0, 0));
                    rectTransform.pivot = (new Vector2(0.5f, 0.5f));
                    rectTransform.localPosition = Vector3.zero;
                    rectTransform.localScale = Vector3.one;

                    obj.state = UI_STATE.SHOW;
                }


                // Set whether the panel was loaded just now or earlier.
                param.param = obj;
            }

            yield break;
        }

    }
}
