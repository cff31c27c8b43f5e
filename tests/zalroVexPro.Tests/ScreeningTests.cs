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
    // Issue 8, screening tests: pick a test, run its steps, see the gauges, save the result with a comment.
    public class ScreeningTests : IDisposable
    {
        readonly string workingFolder = Environment.CurrentDirectory;
        readonly Session session;

        public ScreeningTests()
        {
            session = TrainingTests.StartConnected("hub_static.txt");
            Run("click LeftActionUI/swingButtonUI/Screen", "frames 3", "click TopSwitchMenuUI/Menu/graphToggle", "wait 1");
        }

        public void Dispose()
        {
            session.Close();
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
            for (int i = 0; i < 300 && player.playerState != PlayerState.Recording; i++)
                Run("wait 0.1");
            Run("wait 2", "click PlayerUI/quickUI/StopRecord", "wait 1");
            Assert.Equal(PlayerState.ReadyToPlay, player.playerState);
        }

        [Fact]
        public void ATestIsPickedRunStepByStepShowsItsGaugesAndIsSavedWithItsComment()
        {
            Run("click PlayerUI/quickUI/ScreenType", "wait 1", "click ScreenTypeSelectUI_Window/rightButton");
            Assert.Contains("\"ZendeVel Dynamics Screens\"", Show("ScreenTypeSelectUI_Window/tilteLabel"));
            Assert.Contains("\"Hip speed screen\"", Show("ScreenTypeSelectUI_Window/grid"));
            Run("click ScreenTypeSelectUI_Window/leftButton", "click ScreenTypeSelectUI_Window/grid/0002", "wait 1");
            Assert.Equal(2, PeopleMag.Instance.G_PeopleList[0].CurrentTestConfigData.testID);
            Assert.Contains("\"Step 1 of 2\"", Show("CameraAreaUI/stepUI/stepLabel"));
            Assert.Equal("Tilt", SceneText.Find("CameraAreaUI/stepUI/actionSprite").GetComponent<Image>().sprite.name);
            TrainingTests.CalibrateThenMove(session);

            RecordStep();
            Run("click PlayerUI/playerUI/Next", "wait 1");
            Assert.Contains("\"Step 2 of 2\"", Show("CameraAreaUI/stepUI/stepLabel"));
            Assert.Contains("\"Bend to the left and to the right.\"", Show("CameraAreaUI/stepUI/contextLabel"));
            RecordStep();

            // The side bends of the second step: the gauges show the extremes measured.
            TestGaugeObject shoulders = PeopleMag.Instance.G_PeopleList[0].CurrentTestGaugeData.stepList[1].gaugeList[0];
            Assert.True(shoulders.leftValue < -10 && shoulders.rightValue > 10, shoulders.leftValue + " " + shoulders.rightValue);
            TestHistActionItem sideBend = SceneText.Find("ScreenSimple").GetComponentsInChildren<TestHistActionItem>().Single(a => a.testActionData.ID == 3);
            TwoDirectionsGaugeSlider slider = (TwoDirectionsGaugeSlider)sideBend.itemList[0].people1_Slider;
            Assert.Equal("Shoulder side bend", slider.TitleLabel.text);
            Assert.Equal(string.Format("Lead {0}°", Mathf.Abs((int)shoulders.leftValue)), slider.LeftMaxLabel.text);
            Assert.Equal(string.Format("Trail {0}°", (int)shoulders.rightValue), slider.RightMaxLabel.text);

            // The save: the mapping with pass/fail and comment, the gauges, then each step's frames (the
            // figure is cleared once every step is written).
            Run("click PlayerUI/playerUI/Save", "wait 1");
            Assert.DoesNotContain("PassTog", Show("SaveTestDataWindowUI"));
            Run("type SaveTestDataWindowUI/commentsInput Bends well", "click SaveTestDataWindowUI/OkBtn", "wait 2");

            DataManager.Instance.ReadTestConfigList(true);
            TestConfigData saved = DataManager.Instance.TestConfigDataList.Single(c => c.comment == "Bends well");
            Assert.Equal(2, saved.testID);
            Assert.Equal("bob@train.example", saved.userInfo.userBaseInfo.email);
            TestGaugeData gauges = DataManager.Instance.ReadTestGaugeData(saved);
            Assert.Equal(shoulders.leftValue, gauges.GetTestStepObject(3).GetTestGaugeObject(TestGaugeType.ShoulderSideBend).leftValue);
            Assert.Null(PeopleMag.Instance.G_PeopleList[0].CurrentTestConfigData);
        }
    }
}
