/*
 * Shows one action block inside a history row, with one TestHistoryGaugeItem per gauge index
 * listed for the action. On first init it creates those gauge items under grid. Each init sets
 * them up from the gauge index table and sizes the block from them and the title label. clear,
 * clearSecond and UpdateProgress fan out to every gauge item. update and updateSecond fetch each
 * gauge's recorded object by casting its gauge index ID to TestGaugeType.
 */
using System.Collections.Generic;
using Client.Utils;
using zalroVex.Data;
using zalroVex.Graph;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class TestHistActionItem : MonoBehaviour
    {
        public List<TestHistoryGaugeItem> itemList = new List<TestHistoryGaugeItem>();

        public Text actionNameLabel;
        public RectTransform grid;
        public TestGaugeGridPlane testGaugeGridPlane;
        public bool isCompare;

        public MT_Data_TestAction testActionData;

        public void init(MT_Data_TestAction testActionData, bool isCompare)
        {
            this.testActionData = testActionData;
            this.isCompare = isCompare;
            float height = 0;
            float width = 0;
            // testActionData and isCompare are stored before this check, so a null action still
            // overwrites them.
            if (testActionData == null) return;
            // Items are created only when the list is empty and reused afterwards. The loop below
            // indexes itemList[i] without a bounds check, so it expects at least as many items as
            // Gauges.
            if (itemList.Count == 0)
            {
                GameObject item = null;
                for (int i = 0; i < testActionData.Gauges.Count; i++)
                {
                    item = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(RESOURCE_ENUM.IP_TESTHISTORYGAUGEITEM);
                    item.transform.SetParent(grid);
                    item.transform.localScale = Vector3.one;
                    itemList.Add(item.GetComponent<TestHistoryGaugeItem>());
                }
            }
            actionNameLabel.text = testActionData.GetLocalizedTestActionTitle();
            int gaugeIndex;
            MT_Data_TestGaugeIndex testGaugeIndex;
            for (int i = 0; i < testActionData.Gauges.Count; i++)
            {
                gaugeIndex = testActionData.Gauges[i];
                // Gauge indices missing from the table are skipped, and their item keeps its
                // earlier content and adds nothing to the size.
                testGaugeIndex = Client.TableConversion.TableManager.Instance.TableTestGaugeIndex.GetElement(gaugeIndex);
                if (testGaugeIndex != null)
                {
                    TestHistoryGaugeItem item = itemList[i];
                    if (item != null)
                    {
                        item.init(testGaugeIndex, isCompare);
                        LayoutElement itemLayoutElement = item.GetComponent<LayoutElement>();
                        height += itemLayoutElement.preferredHeight;
                        // Heights add up and the widest gauge wins, the same way as in
                        // TestDataHistoryItem.
                        width = (width >= itemLayoutElement.preferredWidth) ? width : itemLayoutElement.preferredWidth;

                    }
                }
            }
            LayoutElement gridLayoutElement = this.GetComponent<LayoutElement>();

            // Unlike the row, no 15 of padding is added here. With a 24-high title and 80 of
            // gauges, the grid sits at -24 and the block is 104 high; without a title it sits at 0
            // and is 80 high.
            if (string.IsNullOrEmpty(actionNameLabel.text))
            {
                grid.anchoredPosition = new Vector2(grid.anchoredPosition.x, 0);
                gridLayoutElement.preferredHeight = height;
                gridLayoutElement.preferredWidth = width;
            }
            else
            {
                grid.anchoredPosition = new Vector2(grid.anchoredPosition.x, -actionNameLabel.rectTransform.rect.height);
                gridLayoutElement.preferredHeight = height + actionNameLabel.rectTransform.rect.height;
                gridLayoutElement.preferredWidth = width;
            }
        }

        public void clear()
        {
            TestHistoryGaugeItem item;
            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                item.Clear();
            }
        }

        public void clearSecond()
        {
            TestHistoryGaugeItem item;
            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                item.ClearSecond();
            }
        }

        /// <summary>
        /// progress is not passed on; every gauge in the action receives the same hit data.
        /// </summary>
        public void UpdateProgress(HitData _hitData, int progress, bool isSecond)
        {
            TestHistoryGaugeItem item;
            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                if (item != null)
                {
                    item.UpdateProgress(_hitData, isSecond);
                }
            }
        }

        public void update(TestStepObject _testStepObject)
        {
            // Step objects for another action are ignored.
            if (_testStepObject == null) return;
            if (testActionData.ID != _testStepObject.actionId) return;
            TestHistoryGaugeItem item;
            TestGaugeObject itemGauge;
            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                // The gauge index ID is cast straight to TestGaugeType, so table IDs must equal
                // the enum values. A missing gauge object comes back null and is logged by the
                // gauge item.
                itemGauge = _testStepObject.GetTestGaugeObject((TestGaugeType)item.testGaugeIndexData.ID);
                item.UpdateFirst(itemGauge);
            }
        }

        /// <summary>
        /// Second-player mirror of update, routing each gauge object to UpdateSecond.
        /// </summary>
        public void updateSecond(TestStepObject _testStepObject)
        {
            if (_testStepObject == null) return;
            if (testActionData.ID != _testStepObject.actionId) return;
            TestHistoryGaugeItem item;
            TestGaugeObject itemGauge;
            for (int i = 0; i < itemList.Count; i++)
            {
                item = itemList[i];
                itemGauge = _testStepObject.GetTestGaugeObject((TestGaugeType)item.testGaugeIndexData.ID);
                item.UpdateSecond(itemGauge);
            }
        }


    }
}
