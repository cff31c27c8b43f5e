using System;
using System.IO;
using Client.Utils;
using Player;
using UnityEngine;
using Xunit;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The program in an application domain of its own, so that each test starts it afresh, with its
    /// statics as a new process has them; the native stand-ins are the process's, as devices are. A
    /// non-capturing lambda given to Do runs in the program's domain.
    /// </summary>
    public class ProgramRunner : MarshalByRefObject
    {
        Session session;
        readonly StringWriter output = new StringWriter();

        public static ProgramRunner Start(out AppDomain domain)
        {
            domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location) });
            ProgramRunner runner = (ProgramRunner)domain.CreateInstanceAndUnwrap(typeof(ProgramRunner).Assembly.FullName, typeof(ProgramRunner).FullName);
            runner.StartProgram(Path.Combine(TestData.Folder, "sensors", "Data"));
            return runner;
        }

        void StartProgram(string data)
        {
            session = new Session(data, output);
            session.Start();
        }

        public string Run(params string[] commands)
        {
            output.GetStringBuilder().Clear();
            foreach (string command in commands)
            {
                session.Execute(command);
            }
            return output.ToString();
        }

        public T Do<T>(Func<T> query)
        {
            return query();
        }

        // The end of the run: the window closes and the objects go, the hub's port with them.
        public void Stop()
        {
            session.Close();
            EngineHost.Reset();
        }

        public override object InitializeLifetimeService()
        {
            return null;
        }
    }

    /// <summary>
    /// The sensor jobs from the player, against the hub stand-in (stubs/native/SerialPortDevice.c). Its
    /// settings are environment variables, which it reads when the port opens or when they change; the
    /// hub itself (its channel) lasts for the whole test run, as a device does.
    /// </summary>
    public class SensorJobTests : IDisposable
    {
        readonly AppDomain domain;
        readonly ProgramRunner program;
        // The player makes its data folder the working folder, which the process shares.
        readonly string workingFolder = Environment.CurrentDirectory;

        public SensorJobTests()
        {
            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_static.txt"));
            Hub("ZALROVEX_HUB_SENSORS", "1-18");
            Hub("ZALROVEX_HUB_PORT", null);
            program = ProgramRunner.Start(out domain);
            RunUntil(() => Shown("SenserStatusUI/offset/Connect"), "the sensor panel is loaded");
        }

        public void Dispose()
        {
            program.Stop();
            AppDomain.Unload(domain);
            Environment.CurrentDirectory = workingFolder;
        }

        internal static string Recording(string name)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", name);
        }

        internal static void Hub(string setting, string value)
        {
            Environment.SetEnvironmentVariable(setting, value);
        }

        string Run(params string[] commands)
        {
            return program.Run(commands);
        }

        void RunUntil(Func<bool> done, string what, float seconds = 15)
        {
            for (float waited = 0; waited < seconds && !done(); waited += 0.1f)
            {
                Run("wait 0.1");
            }
            if (!done()) File.WriteAllText("/tmp/fail.txt", Run("show"));
            Assert.True(done(), what);
        }

        // What the object at the path shows (a Text's text), null when it is not there or not active.
        string Shows(string path)
        {
            string[] lines = Run("show " + path).Split('\n');
            int quote = lines.Length > 1 ? lines[1].IndexOf('"') : -1;
            return quote < 0 ? null : lines[1].Substring(quote + 1, lines[1].LastIndexOf('"') - quote - 1);
        }

        bool Shown(string path)
        {
            string shown = Run("show " + path);
            return !shown.Contains("No object at") && !shown.Contains(" is not active.");
        }

        // A sensor's data rate in the panel's row, in percent.
        int Rate(string sensor)
        {
            return int.Parse(Shows("SenserStatusUI/offset/grid/" + sensor + "/ratioSprite").TrimEnd('%'));
        }

        string Prompt()
        {
            return Shows("IP_MessageBox1Button/Panel/text");
        }

        void Connect()
        {
            Run("click SenserStatusUI/offset/Connect", "click IP_HelpTips/okButtonGameObject");
            RunUntil(() => Rate("Head") >= 90 && Rate("Club") >= 90, "the sensors send");
        }

        [Fact]
        public void ConnectingShowsEachSensorsRateAndASensorThatStopsAsLost()
        {
            Connect();

            Assert.Equal(EnumConnectionStatus.Connect, program.Do(() => SenserManager.Instance.currentConnectionStatus));
            Assert.Equal(6, program.Do(() => SenserManager.Instance.GetSenserStateBySkeletonType(SkeletonType.Head).powerLevel));
            // The club sensor stops sending.
            Hub("ZALROVEX_HUB_SENSORS", "1-17");
            RunUntil(() => Rate("Club") == 0, "the club sensor shows as lost");
            Assert.True(Rate("Head") >= 90);
        }

        [Fact]
        public void WithoutAHubConnectingFailsWithPrompt5021AndAnUnpluggedHubDisconnects()
        {
            Hub("ZALROVEX_HUB_PORT", "COM9");
            Run("click SenserStatusUI/offset/Connect", "click IP_HelpTips/okButtonGameObject");
            RunUntil(() => Prompt() != null, "a prompt shows");
            Assert.Equal("The hub is not connected.", Prompt());
            Assert.Equal(EnumConnectionStatus.Unconnect, program.Do(() => SenserManager.Instance.currentConnectionStatus));
            Run("click IP_MessageBox1Button/Panel/OK", "wait 1");

            Hub("ZALROVEX_HUB_PORT", null);
            Connect();
            Hub("ZALROVEX_HUB_PORT", "COM9");
            RunUntil(() => program.Do(() => SenserManager.Instance.currentConnectionStatus) == EnumConnectionStatus.Unconnect, "the unplugged hub disconnects");
        }

        [Fact]
        public void ChoosingAChannelMovesTheSensorsAndThePanelFollows()
        {
            Connect();
            Assert.Equal("Channel 2", Shows("SenserStatusUI/offset/Channel/ChannelText"));

            // The list runs from channel 5 down to channel 1.
            Run("set SenserStatusUI/offset/Channel/dropdown 1");
            RunUntil(() => Shows("SenserStatusUI/offset/Channel/ChannelText") == "Channel 4", "the panel shows channel 4");
            Assert.Equal(EnumSenserChannel.C_2475, program.Do(() => SenserManager.Instance.currentSenserChannel));
            RunUntil(() => Rate("Head") >= 90, "the sensors moved with the hub");

            Run("set SenserStatusUI/offset/Channel/dropdown 3");
            RunUntil(() => Shows("SenserStatusUI/offset/Channel/ChannelText") == "Channel 2", "the panel shows channel 2");
        }

        [Fact]
        public void PowerOffAndSleepAskForAConnectionFirstThenStopTheSensors()
        {
            Run("click SenserStatusUI/offset/Sleep");
            Assert.Equal("The sensors are not connected.", Prompt());
            Run("click IP_MessageBox1Button/Panel/OK", "click SenserStatusUI/offset/PowerOff");
            Assert.Equal("The sensors are not connected: nothing to power off.", Prompt());
            Run("click IP_MessageBox1Button/Panel/OK");

            Connect();
            Run("click SenserStatusUI/offset/Sleep");
            RunUntil(() => Rate("Head") == 0, "the sleeping sensors send nothing");
            Run("click SenserStatusUI/offset/Connect", "click IP_HelpTips/okButtonGameObject");
            RunUntil(() => Rate("Head") >= 90, "the sensors wake");

            Run("click SenserStatusUI/offset/PowerOff");
            RunUntil(() => Rate("Head") == 0, "the sensors are off");
            Assert.Equal(EnumConnectionStatus.Connect, program.Do(() => SenserManager.Instance.currentConnectionStatus));
        }

        [Fact]
        public void QuickCalibrationCountsDownAndCapturesEachPoseByHandOrByItselfThenCollects()
        {
            Connect();
            // What the player bar's calibration button opens.
            program.Do(() =>
            {
                Singleton<ApplicationUI>.Instance.openWindowObject<HelpTipsController>(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true, true).RefreshUI(TipsTypeEnum.Calibration);
                return 0;
            });
            Run("click IP_HelpTips/QuickCalibrationBtn", "wait 1");
            Assert.Equal("Step 1 of 3", Shows("CalibrateWindow/stepText"));

            // By hand: the first pose starts on the button, after the countdown.
            Run("click CalibrateWindow/CalibrateButton");
            Assert.True(Shown("Countdown"));
            RunUntil(() => Shows("CalibrateWindow/stepText") == "Step 2 of 3", "the first pose is captured", 10);
            Assert.True(program.Do(() => SenserManager.Instance.calibrationProgress) > 0.99f);
            // By itself: the next poses follow one another.
            Run("set CalibrateWindow/isAutoCalibration off", "click CalibrateWindow/CalibrateButton");
            RunUntil(() => Run("show CalibrateWindow/calibrationSlider").Contains("[slider 0."), "the capture's progress shows", 10);
            RunUntil(() => !Shown("CalibrateWindow"), "all three poses are captured", 20);
            Assert.Null(Prompt());
            Assert.True(program.Do(() => SenserManager.Instance.enableReceiveHitData));
        }

        [Fact]
        public void GyroscopeCalibrationRetriesAMovedRunThenSucceedsStill()
        {
            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_swing.txt"));
            // What the help page's gyroscope calibration item opens.
            program.Do(() => Singleton<ApplicationUI>.Instance.openWindowObject<SteadyCaliController>(WINDOWOBJECT_TYPE.IP_SENSOR_STTEADY_CALI, SHOW_EFFECT.ZOOM, true, false).name);
            RunUntil(() => Shows("SteadyCalibrateSensor/Panel/OkButton/Label") == "Calibrate", "all the sensors send", 20);
            Run("click SteadyCalibrateSensor/Panel/OkButton");
            RunUntil(() => Shown("SteadyCalibrateSensor/PromptLayer"), "the moved sensors fail and a retry is offered");

            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_static.txt"));
            Run("click SteadyCalibrateSensor/PromptLayer/OK");
            RunUntil(() => Shown("SteadyCalibrateSensor/Panel/Finish"), "the second run ends");
            Assert.Equal("Done.", Shows("SteadyCalibrateSensor/Panel/Finish/UpdateResultLabel"));
        }

        [Fact]
        public void CompassCalibrationFitsTheSamplesAndWritesEachSensorsCorrection()
        {
            // Sensor 13 alone, turned every way.
            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_rotate.txt"));
            Hub("ZALROVEX_HUB_SENSORS", "13");
            program.Do(() => Singleton<ApplicationUI>.Instance.openWindowObject<RotationCaliController>(WINDOWOBJECT_TYPE.IP_SENSOR_ROTATION_CALI, SHOW_EFFECT.ZOOM, true, false).name);
            RunUntil(() => Shows("RotationCalibrateSensor/Panel/ProgressMessage") == "Connecting the sensors...", "the window starts");
            Run("click RotationCalibrateSensor/Panel/RefreshButton");
            RunUntil(() => !Run("show RotationCalibrateSensor/Panel/OkButton").Contains("interactable=false"), "the sensor enters calibration", 20);
            Run("click RotationCalibrateSensor/Panel/OkButton", "click IP_MessageBox2Button/panel/OK");
            RunUntil(() => Shown("RotationCalibrateSensor/Panel/Finish"), "the samples are fitted and written", 30);

            Assert.Equal("Compass calibration finished.", Shows("RotationCalibrateSensor/Panel/Finish/UpdateResultLabel"));
            Assert.Equal(48, program.Do(() => SenserManager.Instance.sensorCaliParams[13].Length));
        }
    }
}
