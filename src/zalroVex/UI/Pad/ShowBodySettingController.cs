/*
 * Builds and drives a settings window of toggles grouped in sections, using the settings table.
 * Start creates one section per table row and one toggle per content entry. Each toggle is named
 * by a running index that also indexes listTogs and ProcessTog.valuesToggles. The OnValueChange
 * handlers parse that name, keep two pairs of options mutually exclusive, store the new state and
 * update the first section's "All" toggle. Awake calls Init, which must run before OnEnable and
 * Start because both read ProcessTog. OnEnable resyncs the toggles each time the window is shown.
 */
using UnityEngine;
using Client.Utils;
using Client.Language;
using Client.TableConversion;
using System.Collections.Generic;
using UnityEngine.UI;
using System;
using UnityEngine.EventSystems;

namespace zalroVex.UI.Pad
{
    public class ShowBodySettingController : MonoBehaviour
    {                                    
        /// <summary>
        /// The shared store of toggle states. valuesToggles[i] belongs to the toggle named i.
        /// </summary>
        public SettingControlProcess ProcessTog;
        MT_Table_Settings settingTable;
        public Transform content;

        public GameObject BodyPrefab;
        public GameObject childPrefab;
        /// <summary>
        /// Filled in creation order, so listTogs[i] is the toggle named i. The blank cell added
        /// after toggle 33 is not included, so the indices do not shift.
        /// </summary>
        public List<Toggle> listTogs = new List<Toggle>();
        /// <summary>
        /// Only the first section's "All" toggle is kept. The others are hidden in Start.
        /// </summary>
        public Toggle bodyAlltog;
        public RectTransform scrollViewRect;
        public RectTransform contentRect;
        /// <summary>
        /// If no SettingControlProcess exists, one is created on a new GameObject beside this one
        /// and Instance is read again. Every Awake resets all settings.
        /// </summary>
        void Init()
        {
        ProcessTog = MonoSingleton<SettingControlProcess>.Instance;
        if (ProcessTog == null)
        {
            GameObject pr = new GameObject("SettingControlProcess");
            pr.transform.SetParent(transform.parent);
            ProcessTog = pr.gameObject.AddComponent<SettingControlProcess>();
            ProcessTog = MonoSingleton<SettingControlProcess>.Instance;
        }
        ProcessTog.resetAllSetting();
        }
        void Awake()
        {
        Init();
        }
        /// <summary>
        /// On the first activation, Unity calls OnEnable after Awake and before Start. At that
        /// point listTogs is empty, so the loop and RestUIOptions do nothing and Start does that
        /// work instead.
        /// </summary>
        void OnEnable()
        {
        for (int i = 0; i < listTogs.Count; i++)
        {
            listTogs[i].isOn = ProcessTog.valuesToggles[i];
        }

        ProcessTog.ReInitializeSettingFilter();
        if (listTogs.Count > 0)
        {
            RestUIOptions();
        }
        checkAllSelect();
        // Scrolls the content back to the top.
        content.localPosition = new Vector3(content.localPosition.x, 0, content.localPosition.z);
        // Takes a snapshot of the values as they stand when the window opens.
        ProcessTog.SavePreSettingValues();
        }
        // Use this for initialization
        void Start()
        {
                // Runs across all sections, giving each toggle a unique index.
                int tempIndex = 0;
            settingTable = TableManager.Instance.TableSettings;
            for (int i = 0; i < settingTable.Count(); i++)
            {
                // Table elements are fetched with 1-based keys.
                MT_Data_Settings data = settingTable.GetElement(i + 1);
                   GameObject item = GameObject.Instantiate(BodyPrefab) as GameObject;
                item.SetActive(true);
                item.transform.SetParent(content);


                item.transform.localScale = Vector3.one;
                // The section prefab must have children named "title", "gridContent" and "All".
                item.transform.FindChild("title").GetComponent<Text>().text = LocalLanguage.instance.GetValue( "Settings.Title." + data.title, "Error Language!");
                item.name = data.title;
                Transform temthidegrid = item.transform.FindChild("gridContent");
                Toggle all = item.transform.FindChild("All").GetComponent<Toggle>();
                if (i == 0)
                {
                    this.bodyAlltog = all;
                    SetPointerClickHandler(bodyAlltog.gameObject, OnClickBodyAllCheck);
                }
                else
                {
                    all.gameObject.SetActive(false);
                }

                //调整不同body类型下cell数量和行距
                if (i == 0)
                {
                       temthidegrid.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 5;
                    // Rows are counted with integer division, then 50 per row plus padding is
                    // added. For example, 18 entries give 18/5 = 3, so 3*50+20 = 170. Sections
                    // after index 5 keep the prefab's layout.
                    item.gameObject.GetComponent<LayoutElement>().preferredHeight = data.Conent.Count / 5 * 50 + 20;
                       temthidegrid.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(160, 30);

                }
                if (i == 1)
                {
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 5;
                    item.gameObject.GetComponent<LayoutElement>().preferredHeight = data.Conent.Count / 5 * 50 + 60;
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(160, 30);
                }
                if (i == 2)
                {
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 5;
                    item.gameObject.GetComponent<LayoutElement>().preferredHeight = data.Conent.Count / 5 * 50 + 60;
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(160, 30);

                }
                if (i == 3)
                {
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 4;
                    item.gameObject.GetComponent<LayoutElement>().preferredHeight = data.Conent.Count / 4 * 50 + 60;
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(218, 30);

                }
                if (i == 4)
                {
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 4;
                    item.gameObject.GetComponent<LayoutElement>().preferredHeight = data.Conent.Count / 4 * 50 + 60;
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(218, 30);
                }
                if (i == 5)
                {
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().constraintCount = 3;
                    // The sixth section uses three columns and adds no padding.
                    item.gameObject.GetComponent<LayoutElement>().preferredHeight = data.Conent.Count / 3 * 50;
                    temthidegrid.gameObject.GetComponent<GridLayoutGroup>().cellSize = new Vector2(240, 30);
                }


                for (int j = 0; j < data.Conent.Count; j++)
                {
                    GameObject item_ = GameObject.Instantiate(childPrefab) as GameObject;
                    item_.SetActive(true);
                    item_.transform.SetParent(temthidegrid);
                    item_.transform.localScale = Vector3.one;

                    // In any other language, the label keeps the prefab's text.
                    if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.English)
                    {

                            item_.GetComponentInChildren<Text>().text = data.Conent[j].Trim();
                        }
                    else if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.Chinese)
                    {

                            item_.GetComponentInChildren<Text>().text = data.Conent_CH[j].Trim();
                        }
                    else if (LocalLanguage.instance.CurrentLanguage == EnumLanguage.Japanese)
                    {

                            item_.GetComponentInChildren<Text>().text = data.Conent_JP[j].Trim();
                        }


                    // This name is how OnValueChange finds the index again.
                    item_.gameObject.name = tempIndex + string.Empty;
                    // valuesToggles needs at least as many entries as all sections' content
                    // combined.
                    item_.gameObject.GetComponent<Toggle>().isOn = this.ProcessTog.valuesToggles[tempIndex];

                    listTogs.Add(item_.gameObject.GetComponent<Toggle>());
                    // After toggle 33, a clone with all its children hidden is added as an empty
                    // grid cell.
                    if (tempIndex == 33)
                    {
                        GameObject item_empty = GameObject.Instantiate(childPrefab) as GameObject;
                        item_empty.SetActive(true);
                        foreach (Transform item__ in item_empty.transform)
                        {
                            item__.gameObject.SetActive(false);
                        }
                        item_empty.transform.SetParent(temthidegrid);
                        item_empty.transform.localScale = Vector3.one;
                    }
                    tempIndex++;
                }


            }


            RestUIOptions();
            checkAllSelect();

        }
        /// <summary>
        /// Stretches the text over its parent with a bottom-left pivot. With stretched anchors,
        /// sizeDelta is relative to the parent: texts under 12 characters get 8 units of extra
        /// width, and every text is 1 unit shorter.
        /// </summary>
        public void AdustSizeAccordingToSize(Text text)
        {
            text.rectTransform.anchorMin = new Vector2(0, 0);
            text.rectTransform.anchorMax = new Vector2(1, 1);
            text.rectTransform.pivot = Vector2.zero;
            if (text.text.Length < 12)
            {
                text.rectTransform.sizeDelta = new Vector2(8, -1);
            }
            else
            {
                text.rectTransform.sizeDelta = new Vector2(0, -1);
            }
        }
        /// <summary>
        /// "All" is on only when entries 0 to 17 are all on. Index 17 is ignored unless the data
        /// type is Swing. An exception while reading an entry is swallowed, so that entry does not
        /// turn "All" off. Nothing happens before Start has set bodyAlltog.
        /// </summary>
        private void checkAllSelect()
        {
            if (bodyAlltog == null)
            {
                return;
            }
            for (int i = 0; i < 18; i++)
            {

                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Swing && i == 17)
                    continue;
                try
                {
                    if (!this.ProcessTog.valuesToggles[i])
                    {
                        bodyAlltog.isOn = false;
                        return;
                    }
                }
                catch (Exception e)
                {
                }
            }
            if (!this.bodyAlltog.isOn)
            {
                this.bodyAlltog.isOn = true;
            }
        }

        void RestUIOptions()
        {
            // The current filter is applied first, then the fixed rules below. listTogs must hold
            // at least 51 toggles.
            ProcessTog.currentSettingFilter.FiltToggle(listTogs);
            if ((MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
                || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens
                || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank
                ||MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType==OpenDataType.Train)
            {
                // Going up two parents from a toggle reaches its section, through gridContent.
                // This hides the whole section that holds toggle 44.
                listTogs[44].gameObject.transform.parent.parent.gameObject.SetActive(false);
            }
            else
            {
                listTogs[44].gameObject.transform.parent.parent.gameObject.SetActive(true);

            }
            // Toggle 50 is always disabled and hidden.
            listTogs[50].interactable = false;
            listTogs[50].gameObject.SetActive(false);
        }

        /// <summary>
        /// For Screens or Blank data, clears the stored values of toggles 17, 24 and 38 without
        /// updating the UI.
        /// </summary>
        void ResetFun()
        {
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Screens
                || MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType == OpenDataType.Blank)
            {
                ProcessTog.valuesToggles[17] = false;
                ProcessTog.valuesToggles[24] = false;
                ProcessTog.valuesToggles[38] = false;
            }
        }


        public void SetPointerClickHandler(GameObject go, Action<BaseEventData> ac)
        {

            EventTrigger et = go.gameObject.GetComponent<EventTrigger>();
            if (et == null)
            {
                et = go.gameObject.AddComponent<EventTrigger>();
            }
            // Replaces any existing triggers, so the object keeps only this single PointerClick
            // entry.
            et.triggers = new List<EventTrigger.Entry>();
            EventTrigger.Entry et1 = new EventTrigger.Entry();
            et1.eventID = EventTriggerType.PointerClick;
            et1.callback = new EventTrigger.TriggerEvent();
            UnityEngine.Events.UnityAction<BaseEventData> ac1 = new UnityEngine.Events.UnityAction<BaseEventData>(ac);
            et1.callback.AddListener(ac1);
            et.triggers.Add(et1);
        }
        /// <summary>
        /// Options 31 and 34 are mutually exclusive, and so are 36 and 37. Turning one on clears
        /// its partner in both the UI and the store. A name that cannot be parsed leaves index at
        /// -1, so nothing is stored.
        /// </summary>
        public void OnValueChange(Toggle tog)
        {
            if (tog == null)
            {
                return;
            }
            int index = -1;
            bool tempIson = false;
            try
            {
                index = int.Parse(tog.gameObject.name);
                tempIson = tog.isOn;

                if (index == 31 && tempIson && listTogs[34].isOn)
                {
                    listTogs[34].isOn = false;
                    ProcessTog.valuesToggles[34] = false;
                }

                if (index == 34 && tempIson && listTogs[31].isOn)
                {
                    listTogs[31].isOn = false;
                    ProcessTog.valuesToggles[31] = false;
                }

                if (index == 36 && tempIson && listTogs[37].isOn)
                {
                    listTogs[37].isOn = false;
                    ProcessTog.valuesToggles[37] = false;
                }
                if (index == 37 && tempIson && listTogs[36].isOn)
                {
                    listTogs[36].isOn = false;
                    ProcessTog.valuesToggles[36] = false;
                }
            }
            catch (Exception e)
            {

            }
            if (index != -1)
            {
                this.ProcessTog.valuesToggles[index] = tempIson;
                checkAllSelect();
            }
        }
        /// <summary>
        /// Same rules as the Toggle overload, but the index and state come from the EventSystem's
        /// selected object rather than from a passed toggle.
        /// </summary>
        public void OnValueChange(BaseEventData arg0)
        {
            int index = -1;
            bool tempIson = false;
            try
            {
                index = int.Parse(arg0.selectedObject.name);
                tempIson = arg0.selectedObject.GetComponent<Toggle>().isOn;

                if (index == 31 && tempIson && listTogs[34].isOn)
                {
                    listTogs[34].isOn = false;
                    ProcessTog.valuesToggles[34] = false;
                }

                if (index == 34 && tempIson && listTogs[31].isOn)
                {
                    listTogs[31].isOn = false;
                    ProcessTog.valuesToggles[31] = false;
                }

                if (index == 36 && tempIson && listTogs[37].isOn)
                {
                    listTogs[37].isOn = false;
                    ProcessTog.valuesToggles[37] = false;
                }
                if (index == 37 && tempIson && listTogs[36].isOn)
                {
                    listTogs[36].isOn = false;
                    ProcessTog.valuesToggles[36] = false;
                }
            }
            catch (Exception e)
            {

            }
            if (index != -1)
            {
                this.ProcessTog.valuesToggles[index] = tempIson;
                checkAllSelect();
            }
        }
        /// <summary>
        /// Copies the All toggle's state to the first 18 toggles and to their stored values.
        /// </summary>
        public void OnClickBodyAllCheck(BaseEventData arg0)
        {
            bool isOn = arg0.selectedObject.GetComponent<Toggle>().isOn;
            for (int i = 0; i < 18; i++)
            {
                listTogs[i].isOn = isOn;
                ProcessTog.valuesToggles[i] = isOn;

            }
        }

        public void Close()
        {
            // The settings process refreshes the display before the window closes.
            ProcessTog.RefreshShowAfterCloseSettingsWnd();
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SETTINGSWINDOW, SHOW_EFFECT.ZOOM, false);
        }
    }
}
