/*
 * Builds one history row for a test configuration, with one TestHistActionItem per action ID in
 * the table row. On its first call, init creates those children under grid and sets up each one
 * from the action table. It then sizes this row's LayoutElement from the children and the title,
 * and rewires the button to single or compare playback. update and updateSecond store the first or
 * second recorded configuration and push each action's step data down. Clear and ClearSecond reset
 * one player's gauges when the test ID matches. UpdateProgress forwards live hit data to the
 * action at the given step index.
 */
using System.Collections;
using System.Collections.Generic;
using Client.Utils;
using zalroVex.Data;
using zalroVex.Graph;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class TestDataHistoryItem : MonoBehaviour
    {

        public Text screenNameLabel;
        public RectTransform grid;
        public Image playerImage;
        public List<TestHistActionItem> itemList = new List<TestHistActionItem>();
        public bool isCompare;
        public MT_Data_TestConfig testTableData;
        public TestConfigData testConfig;
        public TestConfigData testConfig2;
        public Button eventButton;

        /// <summary>
        /// If a first configuration is loaded, this resets player one's screen and step counter,
        /// shows the progress window and starts playback. Otherwise it only clears player two's
        /// screen and step. In both cases the history window also opens while FirstPeople has no
        /// testSortTempObject.
        /// </summary>
        public void OnClickPlayFirstButton()
        {
            if (testConfig != null)
            {
                MonoSingleton<PeopleMag>.Instance.ClearP1Screen();
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestStep = 0;
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.PROGRESSWINDOW, SHOW_EFFECT.NONE, true, false);
                // ReadTestData does all its work, the HistoryScreensDataPlay call, before its only
                // yield break.
                Common.StartCoroutine(ReadTestData(testConfig));
            }
            else
            {
                MonoSingleton<PeopleMag>.Instance.ClearP2Screen();
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentTestStep = 0;
            }
            if (MonoSingleton<PeopleMag>.Instance.FirstPeople.testSortTempObject == null)
            {
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW,SHOW_EFFECT.ZOOM,true,true);
            }
        }
        public void OnClickPlaySecondButton()
        {
            // Each branch that opens the history window returns first. Compare playback below is
            // therefore reached only when both FirstPeople and SecondPeople already have a
            // testSortTempObject.
            if (MonoSingleton<PeopleMag>.Instance.FirstPeople.testSortTempObject == null)
            {
                MonoSingleton<PeopleMag>.Instance.SetPeople1();
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                return;
            }
            else if (MonoSingleton<PeopleMag>.Instance.FirstPeople.testSortTempObject != null && MonoSingleton<PeopleMag>.Instance.SecondPeople.testSortTempObject == null)
            {
                MonoSingleton<PeopleMag>.Instance.SetPeople2();
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                return;
            }
            else if (MonoSingleton<PeopleMag>.Instance.FirstPeople.testSortTempObject == null && MonoSingleton<PeopleMag>.Instance.SecondPeople.testSortTempObject != null)
            {
                MonoSingleton<PeopleMag>.Instance.SetPeople1();
                Singleton<ApplicationUI>.Instance.openWindowObject(WINDOWOBJECT_TYPE.IP_HISTORYWINDOW, SHOW_EFFECT.ZOOM, true, true);
                return;
            }
            // Both screens and both step counters are reset to 0 before CompareScreensDataPlay, so
            // each side replays from the first step. testConfig2 is passed as stored and may be
            // null.
            if (testConfig != null)
            {

                MonoSingleton<PeopleMag>.Instance.ClearP1Screen();
                MonoSingleton<PeopleMag>.Instance.ClearP2Screen();
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentTestStep = 0;
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentTestStep = 0;
                MonoSingleton<PeopleMag>.Instance.CompareScreensDataPlay(testConfig, testConfig2);         
            }
        }

        IEnumerator ReadTestData(TestConfigData data)
        {
            MonoSingleton<PeopleMag>.Instance.HistoryScreensDataPlay(data);
            yield break;
        }

        /// <summary>
        /// init calls this before its null check, so isCompare and testTableData are set even when
        /// the table row is null.
        /// </summary>
        public void initValue(MT_Data_TestConfig testTableData, bool isCompare)
        {
            this.testTableData = testTableData;
            this.isCompare = isCompare;
        }


        public void init(MT_Data_TestConfig testTableData, bool isCompare)
        {
            initValue(testTableData, isCompare);
            float height = 0;
            float width = 0;

            if (testTableData == null) return;
            // Children are created only when the list is empty, and later init calls reuse them.
            // If a later row has more actions than existing items, the extra actions are logged by
            // the else branch below and skipped.
            if (itemList.Count == 0)
            {
                GameObject item = null;
                for (int i = 0; i < testTableData.Action.Count; i++)
                {

                    item = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_TESTHISTORYACTIONITEM);
                    item.transform.SetParent(grid);
                    item.transform.localScale = Vector3.one;

                    itemList.Add(item.GetComponent<TestHistActionItem>());
                }
            }
            screenNameLabel.text = testTableData.GetLocalizedTestConfigTitle();
            int actionID;
            MT_Data_TestAction testAction;
            for (int i = 0; i < testTableData.Action.Count; i++)
            {
                actionID = testTableData.Action[i];
                // Unknown action IDs are skipped without logging, and an item at that position
                // keeps its previous content and adds nothing to the size.
                testAction = Client.TableConversion.TableManager.Instance.TableTestAction.GetElement(actionID);
                if (testAction != null)
                {
                    if (i < itemList.Count)
                    {
                        TestHistActionItem item = itemList[i];
                        if (item != null)
                        {
                            item.init(testAction, isCompare);
                            LayoutElement itemLayoutElement = item.GetComponent<LayoutElement>();
                            height += itemLayoutElement.preferredHeight;
                            // Heights are summed and the widest item wins. For example, items 40
                            // and 60 high and 300 and 250 wide give height 100 and width 300.
                            width = (width >= itemLayoutElement.preferredWidth) ? width : itemLayoutElement.preferredWidth;
                        }
                    }
                    else
                    {
                        MonoSingleton<LogManager>.Instance.error("TestDataHistoryItem init2 testID:{0} actionID:{1} TestHistActionItem is null", testTableData.ID, actionID);
                    }

                }
            }
            LayoutElement gridLayoutElement = this.GetComponent<LayoutElement>();

            // With an empty title, the grid moves down by half the label height and the row gets
            // half the label height plus 15. With a 30-high label and 100 of items, that gives -15
            // and 130; with a title it gives -30 and 145.
            if (string.IsNullOrEmpty(screenNameLabel.text))
            {
                grid.anchoredPosition = new Vector2(grid.anchoredPosition.x, -(screenNameLabel.rectTransform.rect.height / 2));
                gridLayoutElement.preferredHeight = height + (screenNameLabel.rectTransform.rect.height / 2) + 15;
                gridLayoutElement.preferredWidth = width;
            }
            else
            {
                grid.anchoredPosition = new Vector2(grid.anchoredPosition.x, -screenNameLabel.rectTransform.rect.height);
                gridLayoutElement.preferredHeight = height + screenNameLabel.rectTransform.rect.height + 15;
                gridLayoutElement.preferredWidth = width;
            }
            // Clearing the listeners first keeps repeated init calls from stacking handlers, so
            // one click starts only one playback path.
            eventButton.onClick.RemoveAllListeners();
            if (isCompare)
            {
                eventButton.onClick.AddListener(OnClickPlaySecondButton);
            }
            else
            {
                eventButton.onClick.AddListener(OnClickPlayFirstButton);
            }

        }

        public void Clear(int testId)
        {
            // Matches on testTableData.ID. The first configuration is dropped and every action
            // resets its first-player gauges.
            if (testTableData.ID == testId)
            {
                testConfig = null;
                TestHistActionItem item;
                for (int i = 0; i < itemList.Count; i++)
                {
                    item = itemList[i];
                    item.clear();
                }
            }
        }

        /// <summary>
        /// Forgets both stored configurations but leaves the values shown in the children
        /// untouched.
        /// </summary>
        public void ClearData()
        {
            testConfig = null;
            testConfig2 = null;
        }

        public void ClearSecond(int testId)
        {
            if (testTableData.ID == testId)
            {
                testConfig2 = null;
                TestHistActionItem item;
                for (int i = 0; i < itemList.Count; i++)
                {
                    item = itemList[i];
                    item.clearSecond();
                }
            }
        }

        public void UpdateProgress(TestConfigData currentConfigData, int step, HitData _hitData, int progress, bool isSecond)
        {
            if (_hitData == null) return;
            // This check compares against testTableData.Index, while Clear, ClearSecond, update
            // and updateSecond compare against ID.
            if (currentConfigData.testID == testTableData.Index)
            {
                TestHistActionItem item = null;
                for (int i = 0; i < itemList.Count; i++)
                {
                    item = itemList[i];
                    // step is a zero-based position in itemList, so only that action receives the
                    // hit data, and a step outside the list updates nothing.
                    if (i == step)
                    {
                        item.UpdateProgress(_hitData, progress, isSecond);
                    }
                }
            }
        }

        public void update(TestConfigData _testConfig, TestGaugeData _testGaugeData)
        {
            if (_testGaugeData == null) return;
            if (testTableData == null) return;
            // A matching test stores the configuration that OnClickPlayFirstButton and compare
            // playback later use. Each action then gets the step object found by its own action
            // ID.
            if (testTableData.ID != _testGaugeData.testID) return;
            testConfig = _testConfig;
            TestHistActionItem item = null;
            TestStepObject itemTestData = null;

            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                itemTestData = _testGaugeData.GetTestStepObject(item.testActionData.ID);
                item.update(itemTestData);
            }

        }

        /// <summary>
        /// Second-player mirror of update: stores testConfig2 and routes step data to each action's
        /// updateSecond.
        /// </summary>
        public void updateSecond(TestConfigData _testConfig, TestGaugeData _testGaugeData)
        {
            if (_testGaugeData == null) return;
            if (testTableData.ID != _testGaugeData.testID) return;
            testConfig2 = _testConfig;
            TestHistActionItem item = null;
            TestStepObject itemTestData = null;

            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                itemTestData = _testGaugeData.GetTestStepObject(item.testActionData.ID);
                item.updateSecond(itemTestData);
            }

        }
    }
}
