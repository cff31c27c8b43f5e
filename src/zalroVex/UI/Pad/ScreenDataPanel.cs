/*
 * Builds one gauge block per TestConfig row under the grid and keeps the blocks in step with the
 * players through three People messages and a per-frame poll. On the Swing page, the main player's
 * test changes pick the one visible block, and Update feeds the blocks live data each frame. On
 * the other pages, session changes load the stored tests of the picked player and day into the
 * first or second slot, and play-index changes move the replay progress. Start runs both change
 * handlers once for every player, so a panel created after those messages were sent still shows
 * the current state.
 */
using System.Collections.Generic;
using Client.TableConversion;
using Client.Utils;
using UnityEngine;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// The screening-data view of a page (IP_SCREENDATAUI_SIMPLE, _REVIEW, _COMPARE, which ScreenDataUI loads): one
    /// TestDataHistoryItem block per test of the TestConfig table. On the Swing page only the block of the test being
    /// run shows, its gauges following what People measures; on Review and Compare the blocks take the tests of the
    /// picked sessions (a player's tests of one day, first and second player), and a replay moves the gauges of the
    /// step it plays.
    /// </summary>
    public class ScreenDataPanel : MonoBehaviour
    {
        /// <summary>
        /// isCompare is passed to every block at creation and lets the second player's session
        /// changes through.
        /// </summary>
        public RectTransform grid;
        public bool isCompare;

        /// <summary>
        /// Holds one block per TestConfig row, in the order Datas() yields them; every handler
        /// walks all of them.
        /// </summary>
        private readonly List<TestDataHistoryItem> items = new List<TestDataHistoryItem>();

        void Start()
        {
            foreach (MT_Data_TestConfig row in TableManager.Instance.TableTestConfig.Datas().Values)
            {
                TestDataHistoryItem item = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<TestDataHistoryItem>(RESOURCE_ENUM.IP_TESTDATAHISTORYITEM);
                item.transform.SetParent(grid, false);
                item.init(row, isCompare);
                items.Add(item);
            }
            // These subscriptions match the removals in OnDestroy, which keep the messenger from
            // calling handlers on a destroyed panel.
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_TESTCONFIGDATA_CHANGED, OnTestChange);
            Messenger<People>.AddListener(People.M_UI_EVT_CURRENT_OPEN_TESTSORTOBJECT_CHANGED, OnSessionChange);
            Messenger<People>.AddListener(People.M_EVT_PEOPLE_CURRENT_PLAYINDEX_CHANGED, OnPlayIndexChange);
            foreach (People people in MonoSingleton<PeopleMag>.Instance.G_PeopleList)
            {
                OnTestChange(people);
                OnSessionChange(people);
            }
        }

        void OnDestroy()
        {
            Messenger<People>.RemoveListener(People.M_EVT_PEOPLE_CURRENT_TESTCONFIGDATA_CHANGED, OnTestChange);
            Messenger<People>.RemoveListener(People.M_UI_EVT_CURRENT_OPEN_TESTSORTOBJECT_CHANGED, OnSessionChange);
            Messenger<People>.RemoveListener(People.M_EVT_PEOPLE_CURRENT_PLAYINDEX_CHANGED, OnPlayIndexChange);
        }

        void Update()
        {
            // Update always reads the first player's live test and pushes it to every block each
            // frame, while OnTestChange decides which block is visible.
            People people = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];
            if (MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Swing || people.CurrentTestConfigData == null)
                return;
            foreach (TestDataHistoryItem item in items)
                item.update(people.CurrentTestConfigData, people.CurrentTestGaugeData);
        }

        private void OnTestChange(People people)
        {
            if (!people.IsMain || MonoSingleton<MainUIContext>.Instance.currentPage != PageType.Swing)
                return;
            foreach (TestDataHistoryItem item in items)
            {
                // A null current test leaves every block hidden; each block is also emptied, so
                // the new test starts from blank gauges.
                bool isCurrent = people.CurrentTestConfigData != null && people.CurrentTestConfigData.testID == item.testTableData.ID;
                item.gameObject.SetActive(isCurrent);
                item.Clear(item.testTableData.ID);
            }
        }

        private void OnSessionChange(People people)
        {
            // The Review view has the first player's sliders only.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing || (!people.IsMain && !isCompare))
                return;
            foreach (TestDataHistoryItem item in items)
            {
                if (people.IsMain)
                    item.Clear(item.testTableData.ID);
                else
                    item.ClearSecond(item.testTableData.ID);
            }
            // Old data is cleared before the null check, so dropping a session empties that
            // player's slot.
            TestSortTempObject session = people.testSortTempObject;
            if (session == null)
                return;
            foreach (TestConfigData config in Singleton<DataManager>.Instance.TestConfigDataList)
            {
                // Stored tests match by the player's email and by day: the test time formatted as
                // yyyy-MM-dd must equal the session's date string, and each matching test of that
                // day feeds every block.
                if (config.userInfo.userBaseInfo.email != session.email || config.time.ToString("yyyy-MM-dd") != session.date)
                    continue;
                TestGaugeData gauges = Singleton<DataManager>.Instance.ReadTestGaugeData(config);
                foreach (TestDataHistoryItem item in items)
                {
                    if (people.IsMain)
                        item.update(config, gauges);
                    else
                        item.updateSecond(config, gauges);
                }
            }
        }

        private void OnPlayIndexChange(People people)
        {
            // Only a replay in Play state moves the gauges; the last argument tells each block
            // whether the progress belongs to the second player.
            if (people.CurrentTestConfigData == null || people.playerState != PlayerState.Play)
                return;
            foreach (TestDataHistoryItem item in items)
                item.UpdateProgress(people.CurrentTestConfigData, people.CurrentTestStep, people.CurrentHitData, people.PlayCurrentIndex, !people.IsMain);
        }
    }
}
