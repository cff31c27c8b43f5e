/*
 * Drives the radar-selection window, where three toggles choose FlightScope, TrackMan or no radar.
 * Start switches on the toggle matching RadarMonitor's current type and hooks the toggles and
 * input fields. checkedFlightScope picks the type from the toggle's name prefix and fills the
 * host, port and product fields from RadarMonitor, or from built-in fallbacks. submit broadcasts
 * the selection as one comma-separated string and closes the window. CloseWindow either
 * disconnects or broadcasts a no-radar selection, depending on the chosen type. Selecting an input
 * field opens the on-screen keyboard and shifts the window.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.Data;
namespace zalroVex.UI.Pad
{
    public class GolfRadarSetingContr : MonoBehaviour
    {
        /// <summary>
        /// The payload is one comma-separated string: the radar type as its integer value, then the
        /// trimmed host, port and product text.
        /// </summary>
        public const string M_UI_EVT_CURRENT_RADARTYPE_CHANGED = "m_ui_evt_current_radartype_changed";

        [SerializeField]
        InputField HostAdr;
        [SerializeField]
        InputField PortNo;
        [SerializeField]
        InputField productType;


        /// <summary>
        /// Start needs at least three entries and uses them by position: 0 FlightScope, 1 TrackMan,
        /// 2 no radar. checkedFlightScope instead picks the type from each toggle's name prefix.
        /// </summary>
        [SerializeField]
        Toggle[] radarTypes;


        string FlightIpstr = "FlightIp";
        string FlightPortstr = "FlightPort";

        string TrackManIpstr = "TrackManIp";
        string TrackManPortstr = "TrackManPort";

        /// <summary>
        /// Radar type chosen in this window. It starts as FlightScope and changes only when a
        /// toggle turns on.
        /// </summary>
        RadarType radarType=RadarType.FilghtScope;

        void Start()
        {
            if (radarTypes == null)
            {
                return;
            }
            // isOn is set before any listener is added, so the change never reaches
            // checkedFlightScope through onValueChanged; it is called directly to fill the fields.
            // Any other RadarMonitor type leaves all toggles and fields as authored.
            if(MonoSingleton<RadarMonitor>.Instance.radarType==RadarType.FilghtScope)
            {
                radarTypes[0].isOn=true;
                checkedFlightScope(true,radarTypes[0].gameObject.name);
            }
            else if (MonoSingleton<RadarMonitor>.Instance.radarType == RadarType.TrackMan)
            {
                radarTypes[1].isOn = true;
                checkedFlightScope(true, radarTypes[1].gameObject.name);
            }
            else if (MonoSingleton<RadarMonitor>.Instance.radarType == RadarType.none)
            {
                radarTypes[2].isOn = true;
                checkedFlightScope(true, radarTypes[2].gameObject.name);
            }
            // Each listener passes its own toggle's name. A toggle turning off calls with false,
            // which checkedFlightScope ignores.
            radarTypes[0].onValueChanged.AddListener(delegate(bool b1)
            {
                checkedFlightScope(b1, radarTypes[0].gameObject.name);
            });

            radarTypes[1].onValueChanged.AddListener(delegate(bool b1)
            {
                checkedFlightScope(b1, radarTypes[1].gameObject.name);
            });

            radarTypes[2].onValueChanged.AddListener(delegate(bool b1)
            {
                checkedFlightScope(b1, radarTypes[2].gameObject.name);
            });
            // Selecting the port or host field opens the keyboard through selectInput. These hooks
            // are never set when radarTypes is null, because of the early return.
            EventTriggerListener.Get(PortNo.gameObject).onSelect = selectInput;
            EventTriggerListener.Get(HostAdr.gameObject).onSelect = selectInput;
        }
        public void CloseWindowIcon()
        {
            KeyBoardManager.instance.callKeyBoardBtn(false, null);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTRADARWINDOW, SHOW_EFFECT.ZOOM, true);
        }
        public void CloseWindow()
        {
            // FlightScope disconnects the radar. No radar and Calculate broadcast a no-radar
            // selection built from the current field text. TrackMan only closes the window, and
            // every path hides the keyboard.
            if (radarType == RadarType.FilghtScope|| radarType ==RadarType.FilghtScope)
            {
                MonoSingleton<RadarMonitor>.Instance.disConnectRadar();
            }
            else if (radarType == RadarType.none || radarType == RadarType.Calculate)
            {
                Messenger<string>.Broadcast(M_UI_EVT_CURRENT_RADARTYPE_CHANGED, ((int)RadarType.none) + "," + HostAdr.text.Trim() + "," + PortNo.text.Trim() + "," + productType.text.Trim(), MessengerMode.DONT_REQUIRE_LISTENER);
            }
            KeyBoardManager.instance.callKeyBoardBtn(false, null);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTRADARWINDOW, SHOW_EFFECT.ZOOM, true);
        }
        public void checkedFlightScope(bool isTrue,string name)
        {
            // Only a toggle turning on changes state. Product type is always read-only, while host
            // and port stay editable for FlightScope and TrackMan.
            if (isTrue)
            {
                HostAdr.interactable = true;
                PortNo.interactable = true;
                productType.interactable = false;
                // Name prefix '1' selects FlightScope, '2' selects TrackMan and anything else
                // selects no radar. Saved host and port come from RadarMonitor, with hard-coded
                // fallbacks when they are empty.
                if (name.StartsWith("1"))
                {
                    radarType = RadarType.FilghtScope;
                    productType.text = "FlightScope";
                    HostAdr.text = MonoSingleton<RadarMonitor>.Instance.FlightScopeIp;               
                    if (HostAdr.text == string.Empty)
                    {
                        HostAdr.text = "192.168.2.1";
                    }
                    PortNo.text = MonoSingleton<RadarMonitor>.Instance.FlightScopePort;
                    if (string.IsNullOrEmpty( PortNo.text))
                    {
                        PortNo.text = "1248"; 
                    }
                }
                else if (name.StartsWith("2"))
                {
                    radarType = RadarType.TrackMan;
                    productType.text = "TrackMan";
                    HostAdr.text = MonoSingleton<RadarMonitor>.Instance.TrackManIp;
                    if (HostAdr.text == string.Empty)
                    {
                        HostAdr.text = "172.30.20.1";

                    }
                    PortNo.text = MonoSingleton<RadarMonitor>.Instance.TrackManPort;
                    if (string.IsNullOrEmpty( PortNo.text ))
                    {
                        PortNo.text = "52950";
                    }
                }
                else 
                {
                    // No radar fills a placeholder host and port and locks both fields, so submit
                    // still sends all four parts.
                    radarType = RadarType.none;
                    HostAdr.text = "0.0.0.0";
                    HostAdr.text = HostAdr.text;
                    PortNo.text = "0000";
                    PortNo.text = PortNo.text; 
                    HostAdr.interactable = false;
                    PortNo.interactable = false;
                    productType.text = "No Radar";
                }
            }

        }
        public void submit()
        {
            
            // Listeners get the selection before the window closes. Only FlightScope's host is
            // written back to RadarMonitor, after the broadcast; TrackMan's host and port are not
            // stored here.
            Messenger<string>.Broadcast(M_UI_EVT_CURRENT_RADARTYPE_CHANGED, ((int)radarType) + "," + HostAdr.text.Trim() + "," + PortNo.text.Trim()+","+productType.text.Trim(), MessengerMode.DONT_REQUIRE_LISTENER);
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTRADARWINDOW, SHOW_EFFECT.NONE,true);
            KeyBoardManager.instance.callKeyBoardBtn(false, null);

            if (radarType == RadarType.FilghtScope)
            {
                MonoSingleton<RadarMonitor>.Instance.FlightScopeIp = HostAdr.text.Trim();
            }
        }
        /// <summary>
        /// choose to call up the keyboard 
        /// </summary>
        public void selectInput(GameObject go)
        {
            KeyBoardManager.instance.callKeyBoardBtn(true,go);
            // The window moves to local position (0, 80, 0) when the keyboard opens, and no method
            // in this class moves it back.
            this.transform.localPosition = new Vector3(0, 80, 0);
        }
      
    
    }

    
}
