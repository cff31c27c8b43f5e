/*
 * Drives the screening flow through the session's command language, against a program whose hub
 * replays a static recording. The constructor starts that program and switches to the Screen entry
 * and its graph view, so each test begins on the screening page. The first test records both steps
 * of test 2 live, checks the side-bend gauges and saves them with a comment, then reads the saved
 * mapping and gauges back. The second writes two sessions directly through SaveSession, then
 * replays one from Review and plays both side by side in Compare, finding rows and blocks through
 * the small lookup helpers.
 */
using System;
using System.IO;
using System.Linq;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    // Screening tests: pick a test, run its steps, see the gauges, save the result with a comment.
    public class ScreeningTests : IDisposable
    {
        /// <summary>
        /// Captured before the program starts so that Dispose can give the process its working
        /// folder back for the tests that follow.
        /// </summary>
        readonly string workingFolder = Environment.CurrentDirectory;
        readonly Session session;

        public ScreeningTests()
        {
            // The hub replays hub_static.txt. The clicks that follow open the Screen entry and the
            // graph toggle for every test.
            session = TrainingTests.StartConnected("hub_static.txt");
            Run("click LeftActionUI/swingButtonUI/Screen", "frames 3", "click TopSwitchMenuUI/Menu/graphToggle", "wait 1");
        }

        public void Dispose()
        {
            // The program ends, the hub's reader thread with it (see TrainingTests.Dispose).
            session.Close();
            StartTests.EndProgram();
            Environment.CurrentDirectory = workingFolder;
        }

        private string Run(params string[] commands)
        {
            return StartTests.Run(session, commands);
        }

        private string Show(string path)
        {
            return HelpPageTests.Show(session, path);
        }

        // A step: the record button, the recording (after the countdown) for two seconds, then stop.
        private void RecordStep()
        {
            People player = PeopleMag.Instance.G_PeopleList[0];
            Run("click PlayerUI/quickUI/Record");
            // Polls in 0.1 s steps up to 300 times, about 30 s, for the countdown to end. If
            // recording never starts, the loop just ends and the assertion on ReadyToPlay below
            // fails.
            for (int i = 0; i < 300 && player.playerState != PlayerState.Recording; i++)
                Run("wait 0.1");
            Run("wait 2", "click PlayerUI/quickUI/StopRecord", "wait 1");
            // ReadyToPlay after the stop shows that the step was recorded and can be played.
            Assert.Equal(PlayerState.ReadyToPlay, player.playerState);
        }

        [Fact]
        public void ATestIsPickedRunStepByStepShowsItsGaugesAndIsSavedWithItsComment()
        {
            // The right arrow pages the type list and the asserts check that second page. The left
            // arrow then returns to the first page, where item 0002 is test 2.
            Run("click PlayerUI/quickUI/ScreenType", "wait 1", "click ScreenTypeSelectUI_Window/rightButton");
            Assert.Contains("\"ZendeVel Dynamics Screens\"", Show("ScreenTypeSelectUI_Window/tilteLabel"));
            Assert.Contains("\"Hip speed screen\"", Show("ScreenTypeSelectUI_Window/grid"));
            Run("click ScreenTypeSelectUI_Window/leftButton", "click ScreenTypeSelectUI_Window/grid/0002", "wait 1");
            Assert.Equal(2, PeopleMag.Instance.G_PeopleList[0].CurrentTestConfigData.testID);
            Assert.Contains("\"Step 1 of 2\"", Show("CameraAreaUI/stepUI/stepLabel"));
            Assert.Equal("Tilt", SceneText.Find("CameraAreaUI/stepUI/actionSprite").GetComponent<Image>().sprite.name);
            // The sensors are calibrated through the training tests' helper before the first step
            // is recorded.
            TrainingTests.CalibrateThenMove(session);

            RecordStep();
            Run("click PlayerUI/playerUI/Next", "wait 1");
            Assert.Contains("\"Step 2 of 2\"", Show("CameraAreaUI/stepUI/stepLabel"));
            Assert.Contains("\"Bend to the left and to the right.\"", Show("CameraAreaUI/stepUI/contextLabel"));
            RecordStep();

            // The side bends of the second step: the gauges show the extremes measured.
            TestGaugeObject shoulders = PeopleMag.Instance.G_PeopleList[0].CurrentTestGaugeData.stepList[1].gaugeList[0];
            // Lead bends are negative and trail bends positive, so going beyond 10 degrees on both
            // sides shows that a real bend was measured. The message prints both values if it
            // fails.
            Assert.True(shoulders.leftValue < -10 && shoulders.rightValue > 10, shoulders.leftValue + " " + shoulders.rightValue);
            TestHistActionItem sideBend = SceneText.Find("ScreenSimple").GetComponentsInChildren<TestHistActionItem>().Single(a => a.testActionData.ID == 3);
            TwoDirectionsGaugeSlider slider = (TwoDirectionsGaugeSlider)sideBend.itemList[0].people1_Slider;
            Assert.Equal("Shoulder side bend", slider.TitleLabel.text);
            // The left label drops the sign: a leftValue of -17.8 is cast to -17 and shows as
            // "Lead 17°". The right label shows the truncated value as it is.
            Assert.Equal(string.Format("Lead {0}°", Mathf.Abs((int)shoulders.leftValue)), slider.LeftMaxLabel.text);
            Assert.Equal(string.Format("Trail {0}°", (int)shoulders.rightValue), slider.RightMaxLabel.text);

            // The save: the mapping with pass/fail and comment, the gauges, then each step's frames (the
            // figure is cleared once every step is written).
            Run("click PlayerUI/playerUI/Save", "wait 1");
            // The save window for this test has no pass/fail toggle.
            Assert.DoesNotContain("PassTog", Show("SaveTestDataWindowUI"));
            Run("type SaveTestDataWindowUI/commentsInput Bends well", "click SaveTestDataWindowUI/OkBtn", "wait 2");

            // The list is reread with true before the saved session is looked up by its comment,
            // which only this test writes.
            DataManager.Instance.ReadTestConfigList(true);
            TestConfigData saved = DataManager.Instance.TestConfigDataList.Single(c => c.comment == "Bends well");
            Assert.Equal(2, saved.testID);
            Assert.Equal("bob@train.example", saved.userInfo.userBaseInfo.email);
            TestGaugeData gauges = DataManager.Instance.ReadTestGaugeData(saved);
            Assert.Equal(shoulders.leftValue, gauges.GetTestStepObject(3).GetTestGaugeObject(TestGaugeType.ShoulderSideBend).leftValue);
            // The figure's test is cleared only after every step has been written, so a null here
            // also means that the save completed.
            Assert.Null(PeopleMag.Instance.G_PeopleList[0].CurrentTestConfigData);
        }

        // A session of test 2 as the save writes it: the mapping, the gauges (the side bends) and each step's frames.
        static TestConfigData SaveSession(DateTime day, float leadBend)
        {
            // Pick later matches history rows by this time's yyyy-MM-dd, so two sessions must fall
            // on different days.
            TestConfigData test = new TestConfigData { testID = 2, userInfo = DataManager.Instance.CurrentApplyUser, time = day };
            TestGaugeData gauges = new TestGaugeData { testID = 2 };
            TestStepObject bends = new TestStepObject { step = 1, actionId = 3 };
            // leadBend becomes the lead label: -15 shows as "Lead 15°".
            bends.gaugeList.Add(new TestGaugeObject { gaugeType = TestGaugeType.ShoulderSideBend, leftValue = leadBend, rightValue = 20 });
            gauges.stepList.Add(bends);
            DataManager.Instance.WriteTestGaugeData(gauges, test);
            // Sixty frames, each 1/60 s apart, make one second of frames with frameIndex 0 to 59.
            SwingClubData frames = new SwingClubData { userInfo = test.userInfo, hitData = Enumerable.Range(0, 60).Select(i => new HitData { time = i / 60f, frameIndex = i }).ToList() };
            // The same frames are saved for steps 0 and 1, so Next has a second step to load.
            for (int step = 0; step < 2; step++)
                DataManager.Instance.AsyncSaveTestHitData(test, step, frames, null);
            return test;
        }

        // Runs frames until done (the history lists and the step files are read in the background).
        void RunUntil(Func<bool> done, string what)
        {
            // The budget is 200 × 0.05 s, about 10 s. The condition is checked again after the
            // loop, so the assertion message names what never happened.
            for (int i = 0; i < 200 && !done(); i++)
                Run("wait 0.05");
            Assert.True(done(), what);
        }

        // Opens the history window from a view and picks the row of the session's day.
        void Pick(TestConfigData test, string open)
        {
            Run("click " + open, "wait 0.5");
            TestDataUIItem row = null;
            // row is assigned inside the lambda so the row that was found can be used after the
            // wait. SingleOrDefault throws if two rows share the day.
            RunUntil(() => (row = SceneText.Find("HistoryListWindow/Scroll/grid").GetComponentsInChildren<TestDataUIItem>()
                .SingleOrDefault(r => r.data.date == test.time.ToString("yyyy-MM-dd"))) != null, "the session's day is listed");
            SwingViewTests.Click(session, row.gameObject);
            Run("wait 0.5");
        }

        // The block of test 2 in a screening view, with its play (Review) or compare button.
        static TestDataHistoryItem Block(string view)
        {
            // Single throws unless exactly one block belongs to test 2.
            return SceneText.Find(view).GetComponentsInChildren<TestDataHistoryItem>().Single(b => b.testTableData.ID == 2);
        }

        static TwoDirectionsGaugeSlider SideBend(string view, bool second)
        {
            TestHistoryGaugeItem shoulders = Block(view).itemList.Single(a => a.testActionData.ID == 3).itemList[0];
            // people1 is the slider of the first figure and people2 that of the second figure in
            // Compare.
            return (TwoDirectionsGaugeSlider)(second ? shoulders.people2_Slider : shoulders.people1_Slider);
        }

        static bool Loaded(int figure, TestConfigData test)
        {
            People player = PeopleMag.Instance.G_PeopleList[figure];
            // Only the calendar day is compared, and IsCanPlay is what shows that the frames are
            // loaded.
            return player.CurrentTestConfigData != null && player.CurrentTestConfigData.time.Date == test.time.Date && player.IsCanPlay();
        }

        [Fact]
        public void ASavedTestIsReplayedFromTheHistoryAndTwoAreComparedWithTheirGauges()
        {
            // The sessions are a day apart, with lead bends of -15 and -25, so each one's row and
            // label can be told apart.
            TestConfigData earlier = SaveSession(DateTime.Now.AddDays(-1), -15), later = SaveSession(DateTime.Now, -25);
            // Each page opens on swings; the screening sessions are picked with the Screen entry.
            Run("click TopMenuUI/rect_Anchor1/reviewToggle", "frames 2", "set LeftActionUI/swingButtonUI/Swing on", "set LeftActionUI/swingButtonUI/Screen on", "frames 2");
            Pick(earlier, "CameraAreaUI/CameraAreaParent/CameraArea_01/LeftOpen");
            Assert.Equal("Lead 15°", SideBend("ScreenReview", false).LeftMaxLabel.text);
            SwingViewTests.Click(session, Block("ScreenReview").eventButton.gameObject);
            RunUntil(() => Loaded(0, earlier), "the session's first step is replayed");
            // Kept as a reference, so that a different frames object after Next shows that another
            // step was loaded.
            SwingClubData first = PeopleMag.Instance.G_PeopleList[0].CurrentSwingClubData;
            Run("click PlayerUI/playerUI/Next");
            RunUntil(() => PeopleMag.Instance.G_PeopleList[0].CurrentSwingClubData != first && Loaded(0, earlier), "Next replays its second step");

            Run("click TopMenuUI/rect_Anchor1/compareToggle", "frames 2", "set LeftActionUI/swingButtonUI/Swing on", "set LeftActionUI/swingButtonUI/Screen on", "frames 2");
            Pick(earlier, "CameraAreaUI/CameraAreaParent/CameraArea_01/LeftOpen");
            // The right camera area's history loads the later session into the second figure.
            Pick(later, "CameraAreaUI/CameraAreaParent/CameraArea_02/RightOpen");
            Assert.Equal("Lead 15°", SideBend("ScreenCompare", false).LeftMaxLabel.text);
            Assert.Equal("Lead 25°", SideBend("ScreenCompare", true).LeftMaxLabel.text);
            SwingViewTests.Click(session, Block("ScreenCompare").eventButton.gameObject);
            RunUntil(() => Loaded(0, earlier) && Loaded(1, later), "both sessions are played side by side");
            Run("click PlayerUI/playerUI/Next");
            RunUntil(() => Loaded(0, earlier) && Loaded(1, later), "Next plays both second steps side by side");
        }
    }
}
