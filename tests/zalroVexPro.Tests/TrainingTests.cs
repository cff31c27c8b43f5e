using System;
using System.IO;
using Com.Torvafen.ZalroVexPro.Model;
using Player;
using UnityEngine;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    // Training: ranges per body angle on the Swing page's training panel, their checks, start and stop.
    public class TrainingTests : IDisposable
    {
        const string Row = "TrainSimple/trainCondition/sectionInputitemsGrid/SectionInput_Simple/";
        readonly string workingFolder = Environment.CurrentDirectory;
        readonly StringWriter log = new StringWriter();
        readonly Session session;

        public TrainingTests()
        {
            EngineHost.LogWriter = log;
            session = StartConnected("hub_static.txt");
            Run("click LeftActionUI/swingButtonUI/Train", "wait 1", "click TopSwitchMenuUI/Menu/graphToggle", "wait 1");
        }

        /// <summary>
        /// The program on the Swing page with a student as the player and the sensors connected to the hub
        /// stand-in, which streams the recording (tests/data). The Swing tab is hidden at start
        /// (TopMenuController.Start); its handler is what a click on it calls.
        /// </summary>
        internal static Session StartConnected(string recording)
        {
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", recording));
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_SENSORS", "1-18");
            Session session = StartTests.StartProgram();
            StartTests.AddStudent(session, "Bob", "bob@train.example");
            StartTests.Run(session, "send \"TopMenuUI(Clone)\" OnClickSwingButton true", "frames 3", "click PlayerUI/quickUI/User", "wait 1", "click \"PlayerSelect/panel/Grid/B_BOB__0001_Bob_bob@train.example\"", "wait 1",
                "click SenserStatusUI/offset/Connect", "click IP_HelpTips/okButtonGameObject");
            for (int i = 0; i < 150 && !HelpPageTests.Show(session, "SenserStatusUI/offset/grid/Club/ratioSprite").Contains("100%"); i++)
                StartTests.Run(session, "wait 0.1");
            StartTests.Run(session, "click IP_HelpTips/Close");
            return session;
        }

        /// <summary>
        /// The quick calibration of the player bar, standing still, its poses one after another; then the
        /// player turns and bends to each side (the hub stand-in streams that recording).
        /// </summary>
        internal static void CalibrateThenMove(Session session)
        {
            StartTests.Run(session, "click PlayerUI/quickUI/Calibration", "wait 1", "click IP_HelpTips/QuickCalibrationBtn", "wait 1",
                "set CalibrateWindow/isAutoCalibration off", "click CalibrateWindow/CalibrateButton");
            for (int i = 0; i < 600 && SceneText.Find("CalibrateWindow") != null; i++)
                StartTests.Run(session, "wait 0.1");
            Assert.Null(SceneText.Find("CalibrateWindow"));
            Environment.SetEnvironmentVariable("ZALROVEX_HUB_RECORDING", Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "hub_bend.txt"));
        }

        public void Dispose()
        {
            // The program ends with its objects, the hub's port and reader thread with them: left streaming, the
            // reader would go on calling into the sensor solver while the next test's program (its own
            // application domain, for the sensor tests) sets that solver up.
            session.Close();
            StartTests.EndProgram();
            Environment.CurrentDirectory = workingFolder;
        }

        private string Run(params string[] commands)
        {
            return StartTests.Run(session, commands);
        }

        private string Prompt()
        {
            string shown = HelpPageTests.Show(session, "IP_MessageBox1Button/Panel/text");
            Run("click IP_MessageBox1Button/Panel/OK", "wait 1");
            return shown;
        }

        [Fact]
        public void RangesAreCheckedThenTrainingStartsAndStopsWithTheVoiceChosen()
        {
            Run("click PlayerUI/quickUI/Train/TrainPlay", "wait 1");
            Assert.Contains("Choose a body part or a group first.", Prompt());
            Assert.Equal(PlayerTrainState.None, MainUIContext.Instance.PlayerTrainState);

            // A rotation shows its table range as magnitudes with an open/closed sign.
            Run("click TrainSimple/trainRotation/Pelvis", "set TrainSimple/trainCondition/dropDownPosition 1", "frames 1");
            Assert.Contains("[input \"50\"]", HelpPageTests.Show(session, Row + "minInputField"));
            Assert.Contains("\"C\"", HelpPageTests.Show(session, Row + "maxSignToggle"));
            TrainObjectRange range = MainUIContext.Instance.TrainActionModel.GetRangeObject(TrainObjectState.Pelvis);
            Assert.Equal(-50f, range.minValue);

            Run("type " + Row + "maxInputField 200", "click PlayerUI/quickUI/Train/TrainPlay", "wait 1");
            Assert.Contains("Enter a whole number within the allowed range.", Prompt());
            Assert.Equal(PlayerTrainState.None, MainUIContext.Instance.PlayerTrainState);

            // Typing goes through the host's on-screen keyboard.
            Run("click " + Row + "maxInputField", "type " + Row + "maxInputField 20", "click " + Row + "maxSignToggle",
                "click TrainSimple/trainVoice/voiceToggle", "click PlayerUI/quickUI/Train/TrainPlay", "wait 1");
            Assert.Contains("KeyBoardManager: keyboard for maxInputField", log.ToString());
            Assert.Equal(PlayerTrainState.Play, MainUIContext.Instance.PlayerTrainState);
            Assert.Equal(20f, range.maxValue);
            Assert.True(TrainActionView.bShowVoice);
            Assert.Contains("interactable=false", HelpPageTests.Show(session, "TrainSimple/trainRotation/Knees"));
            Assert.True(Circle.Instance.voice.gameObject.activeSelf);

            Run("click PlayerUI/quickUI/Train/TrainStop", "wait 1");
            Assert.Equal(PlayerTrainState.Stop, MainUIContext.Instance.PlayerTrainState);
            Assert.False(Circle.Instance.voice.gameObject.activeSelf);

            // A second start keeps the ranges the fields show.
            Run("click PlayerUI/quickUI/Train/TrainPlay", "wait 1");
            Assert.Equal(PlayerTrainState.Play, MainUIContext.Instance.PlayerTrainState);
            range = MainUIContext.Instance.TrainActionModel.GetRangeObject(TrainObjectState.Pelvis);
            Assert.Equal(new[] { -50f, 20f }, new[] { range.minValue, range.maxValue });
        }

        [Fact]
        public void AnAngleOutOfItsRangeColoursItsLabelTheRingAndTheBackground()
        {
            CalibrateThenMove(session);
            // The pelvis turn within 5 degrees either way; the player turns it much further.
            Run("click TrainSimple/trainRotation/Pelvis", "type " + Row + "minInputField 5", "type " + Row + "maxInputField 5",
                "click " + Row + "maxSignToggle", "click PlayerUI/quickUI/Train/TrainPlay", "wait 1");
            Assert.Equal(PlayerTrainState.Play, MainUIContext.Instance.PlayerTrainState);
            TrainObjectRange range = MainUIContext.Instance.TrainActionModel.GetRangeObject(TrainObjectState.Pelvis);
            for (int i = 0; i < 100 && !range.IsOutRange; i++)
                Run("wait 0.1");

            Assert.True(range.IsOutRange);
            Assert.True(TrainActionView.isOutRange);
            Assert.Contains(UnityEngine.Object.FindObjectsOfType<NumberLabel>(), label => label.textMesh.color == Color.red);
            Assert.Contains(Circle.Instance.circleList, segment => segment.activeSelf && segment.GetComponent<Renderer>().material.color == new Color(214 / 255f, 7 / 255f, 7 / 255f));
            Assert.Equal(new Color(1f, 1f, 73 / 255f), CameraMag.Instance.Camera1.backgroundColor);
        }
    }
}
