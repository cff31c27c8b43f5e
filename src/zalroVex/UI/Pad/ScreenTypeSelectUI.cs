/*
 * Builds a paged grid of test choices from the test config table and, when one is picked, creates
 * fresh gauge and config data for the first person and closes the selection window. Start takes
 * the highest Page[0] among config rows as totalPage, at least 1, then fills the grid for page 1.
 * The left and right buttons move curPage within 1 to totalPage, rebuild the grid and set the
 * title. Each grid item is initialised with this panel's GameObject, and OnClickItemButton
 * receives the clicked item's GameObject to read its config row.
 */
using zalroVex.Data;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Client.TableConversion;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class ScreenTypeSelectUI : MonoBehaviour
    {
        public GridLayoutGroup grid;
        public Button rightButton;
        public Button leftButton;
        public Text tilteLabel;
        /// <summary>
        /// Maps config ID to its grid item for the current page only; it is cleared with each
        /// rebuild, and Add throws if two rows on one page share an ID.
        /// </summary>
        public Dictionary<int, TestActionItem> _actionDic = new Dictionary<int, TestActionItem>();
        public int curPage=1;
        public int totalPage; 
        void Start() {
            totalPage = 1;
            curPage = 1;
            MT_Table_TestConfig table = TableManager.Instance.TableTestConfig;
            if (table != null)
            {
                // Page[0] is the page a row belongs to, so rows on pages 1, 3 and 2 give totalPage
                // 3; a null table keeps totalPage at 1.
                foreach (KeyValuePair<int, MT_Data_TestConfig> pair in table.Datas())
                {
                    if (pair.Value.Page[0] > totalPage)
                        totalPage = pair.Value.Page[0];
                }
            }
            refeashTestActionTable();
        }

        public void OnClickLeftButton() {
            // Stops at page 1; the title is still refreshed when nothing changes.
            if (curPage > 1)
            {
                curPage -= 1;
                refeashTestActionTable();
            }
            ShowTitle();
        }

        public void OnClickRightButton() {
            // Stops at totalPage, e.g. with 2 pages a click on page 2 only refreshes the title.
            if (curPage > 0 && curPage < totalPage)
            {
                curPage += 1;
                refeashTestActionTable();
            }
            ShowTitle();
        }

        /// <summary>
        /// Titles exist only for pages 1 and 2; any other page leaves the label text unchanged.
        /// </summary>
        public void ShowTitle() {
            if (curPage == 1)
            {
                tilteLabel.text = "zalroVex Screens";

            }
            else if (curPage == 2)
            {
                tilteLabel.text = "ZendeVel Dynamics Screens";
            }
        }

        /// <summary>
        /// The argument must be a GameObject; one without a TestActionItem does nothing.
        /// </summary>
        public void OnClickItemButton(object o)
        {
            GameObject go = o as GameObject;

            TestActionItem item= go.GetComponent<TestActionItem>();
            if (item != null)
            {
                // Clears the person manager's current data before new test data is built.
                MonoSingleton<PeopleMag>.Instance.Clear(false);
                // 创建细节数据
                MT_Data_TestConfig table_testConfigData = item.data;
                TestGaugeData testGaugeData = new TestGaugeData();
                testGaugeData.testID = table_testConfigData.Index;
                List<int> dataList = table_testConfigData.Action;
                // Creates one step per action id, numbered from 0 in Action order, so stepList[i]
                // is the step just added as long as stepList starts empty. Each gauge id on that
                // action becomes a gauge object carrying its type and min/max range from the gauge
                // table.
                for (int i = 0; i < dataList.Count; i++)
                {
                    
                    int _data = dataList[i];
                    MT_Data_TestAction action = TableManager.Instance.TableTestAction.GetElement(_data);
                    TestStepObject stepObj = new TestStepObject();
                    stepObj.step = i;
                    stepObj.actionId = _data;
                    testGaugeData.stepList.Add(stepObj);
                    for (int j = 0; j < action.Gauges.Count; j++)
                    {
                        MT_Data_TestGaugeIndex gauge = TableManager.Instance.TableTestGaugeIndex.GetElement(action.Gauges[j]);
                        TestGaugeObject gaugeObj = new TestGaugeObject();
                        gaugeObj.gaugeID = gauge.Index;
                        gaugeObj.gaugeType = (TestGaugeType)gauge.Type;
                        gaugeObj.minValue = gauge.Min;
                        gaugeObj.maxValue = gauge.Max;
                        testGaugeData.stepList[i].gaugeList.Add(gaugeObj);
                    }
                }
                // 创建数据
                TestConfigData testConfigData = null;
                testConfigData = new TestConfigData();
                testConfigData.userInfo = Client.Utils.Singleton<DataManager>.Instance.usersData.CurrentApplyUser;
                // The config is tied to the gauge data through its syncVersion; note the gauge
                // data's testID comes from Index while the config's comes from ID.
                testConfigData.gaugeDataVersion = testGaugeData.syncVersion;
                testConfigData.testID = table_testConfigData.ID;


                MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestGaugeData = testGaugeData;
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestConfigData = testConfigData;
                // Closing with ZOOM matches the close button, so picking an item also ends
                // selection.
                Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTTESTTYPE, SHOW_EFFECT.ZOOM);
               
            }
           
        }

        public void OnClickCloseButton() {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_SELECTTESTTYPE, SHOW_EFFECT.ZOOM);
        }

        public void RefreashUI() {
            refeashTestActionTable();
        }

        private void refeashTestActionTable() {
            // Old children and dictionary entries are removed first so paging never stacks items
            // from two pages.
            Common.ClearChildren(grid.transform);
            _actionDic.Clear();
            foreach (KeyValuePair<int,MT_Data_TestConfig> pair in TableManager.Instance.TableTestConfig.Datas())
            {
                MT_Data_TestConfig _data = pair.Value;
                if (_data.Page[0] == curPage) {
                    GameObject go = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_SELECTTESTITEM);
                    if (go != null)
                    {
                        TestActionItem item = Common.GetComponet<TestActionItem>(go);
                        if (item != null)
                        {
                            item.init(_data, this.gameObject);
                            _actionDic.Add(_data.ID, item);
                        }

                        // Names each item by Page[1] padded to four digits, e.g. 7 becomes 0007.
                        go.name = string.Format("{0:D4}", _data.Page[1]);
                    }
                    Common.AddChildRecTransform(grid.transform, go.transform);
                }
 
            }
        }

        /// <summary>
        /// Enables the right button while pages remain after curPage and the left one while curPage
        /// is above 1; disabled buttons are drawn at half alpha.
        /// </summary>
        private void RefreashLeftRightButtonInvalid()
        {
            if (curPage < totalPage)
            {
                SetButtonImageColor(rightButton, true);
            }
            else
            {
                SetButtonImageColor(rightButton, false);
            }

            if (curPage > 1)
            {
                SetButtonImageColor(leftButton, true);
            }
            else
            {
                SetButtonImageColor(leftButton, false);
            }
        }
        
        /// <summary>
        /// Works through the CanvasRenderer under the first child Image; if none is found the
        /// button's state is left alone.
        /// </summary>
        private void SetButtonImageColor(Button _uiButton,bool isfalg)
        {
            Image _UIImage = _uiButton.GetComponentInChildren<Image>();
            CanvasRenderer _Cr = _UIImage.GetComponentInChildren<CanvasRenderer>();
            if (_Cr != null)
            {
                if (isfalg)
                {
                    _uiButton.enabled = true;
                    _Cr.SetAlpha(1);
                }
                else
                {
                    _uiButton.enabled = false;
                    _Cr.SetAlpha(0.5f);
                }
            }
        }

    }
}
