using System;
using System.Collections.Generic;
using System.IO;
using Client.Utils;
using ICSharpCode.SharpZipLib.Zip;
using Player;
using Server;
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

        public static ProgramRunner Start(string data, out AppDomain domain)
        {
            domain = AppDomain.CreateDomain("program", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(ProgramRunner).Assembly.Location) });
            ProgramRunner runner = (ProgramRunner)domain.CreateInstanceAndUnwrap(typeof(ProgramRunner).Assembly.FullName, typeof(ProgramRunner).FullName);
            runner.StartProgram(data);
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
        const string ExtensionArgus = @"C:\programdata\zalroVexProSimu\/extension_argus.txt";
        static readonly string DataFolder = Path.Combine(TestData.Folder, "sensors", "Data");
        AppDomain domain;
        ProgramRunner program;
        // The player makes its data folder the working folder, which the process shares.
        readonly string workingFolder = Environment.CurrentDirectory;

        // The hub settings as the other tests have them, given back at the end.
        readonly string[] settings = { "ZALROVEX_HUB_RECORDING", "ZALROVEX_HUB_SENSORS", "ZALROVEX_HUB_PORT", "ZALROVEX_HUB_FIRMWARE_DIR" };
        readonly string[] otherValues;

        public SensorJobTests()
        {
            otherValues = Array.ConvertAll(settings, Environment.GetEnvironmentVariable);
            // Each test starts from an empty data folder, with no settings saved by another.
            if (Directory.Exists(DataFolder))
            {
                Directory.Delete(DataFolder, true);
            }
            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_static.txt"));
            Hub("ZALROVEX_HUB_SENSORS", "1-18");
            Hub("ZALROVEX_HUB_PORT", null);
            Hub("ZALROVEX_HUB_FIRMWARE_DIR", null);
        }

        // The start, with the extension settings (extension_argus.txt in its fixed folder, which is a
        // name in the data folder here) given as JSON.
        void StartProgram(string extensionArgus = "{}")
        {
            string file = Path.Combine(DataFolder, ExtensionArgus);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, extensionArgus);
            program = ProgramRunner.Start(DataFolder, out domain);
            RunUntil(() => Shown("SenserStatusUI/offset/Connect"), "the sensor panel is loaded");
        }

        public void Dispose()
        {
            if (program != null)
            {
                program.Stop();
                AppDomain.Unload(domain);
            }
            Environment.CurrentDirectory = workingFolder;
            for (int i = 0; i < settings.Length; i++)
            {
                Hub(settings[i], otherValues[i]);
            }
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
            Assert.True(done(), what);
        }

        // What the object at the path shows (a Text's text), null when it is not there or not active.
        string Shows(string path)
        {
            string[] lines = Run("show \"" + path + "\"").Split('\n');
            int quote = lines.Length > 1 ? lines[1].IndexOf('"') : -1;
            return quote < 0 ? null : lines[1].Substring(quote + 1, lines[1].LastIndexOf('"') - quote - 1);
        }

        bool Shown(string path)
        {
            string shown = Run("show \"" + path + "\"");
            return !shown.Contains("No object at") && !shown.Contains(" is not active.");
        }

        // A sensor's data rate in the panel's row, in percent; -1 when the row is not shown.
        int Rate(string sensor)
        {
            string rate = Shows("SenserStatusUI/offset/grid/" + sensor + "/ratioSprite");
            return rate == null ? -1 : int.Parse(rate.TrimEnd('%'));
        }

        string Prompt()
        {
            return Shows("IP_MessageBox1Button/Panel/text");
        }

        void Connect()
        {
            Run("click SenserStatusUI/offset/Connect", "click IP_HelpTips/okButtonGameObject");
            RunUntil(() => Rate("Head") >= 90 && Rate("Club") >= 90 && !Shown("CheckSenserStateWindow"), "the sensors send and their check ends");
        }

        [Fact]
        public void ConnectingShowsEachSensorsRateAndASensorThatStopsAsLost()
        {
            StartProgram();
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
            StartProgram();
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
            StartProgram();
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
            StartProgram();
            Run("click SenserStatusUI/offset/Sleep");
            Assert.Equal("The sensors are not connected.", Prompt());
            Run("click IP_MessageBox1Button/Panel/OK", "click SenserStatusUI/offset/PowerOff");
            Assert.Equal("The sensors are not connected: nothing to power off.", Prompt());
            Run("click IP_MessageBox1Button/Panel/OK");

            Connect();
            Run("click SenserStatusUI/offset/Sleep");
            RunUntil(() => Rate("Head") == 0, "the sleeping sensors send nothing");
            Connect();

            Run("click SenserStatusUI/offset/PowerOff");
            RunUntil(() => Rate("Head") == 0, "the sensors are off");
            Assert.Equal(EnumConnectionStatus.Connect, program.Do(() => SenserManager.Instance.currentConnectionStatus));
        }

        // What the player bar's calibration button opens.
        void OpenCalibrationTips()
        {
            program.Do(() =>
            {
                Singleton<ApplicationUI>.Instance.openWindowObject<HelpTipsController>(WINDOWOBJECT_TYPE.IP_HELPTIPS, SHOW_EFFECT.ZOOM, true, true).RefreshUI(TipsTypeEnum.Calibration);
                return 0;
            });
        }

        [Fact]
        public void QuickCalibrationCountsDownAndCapturesEachPoseByHandOrByItselfThenCollects()
        {
            StartProgram();
            Connect();
            OpenCalibrationTips();
            Run("click IP_HelpTips/QuickCalibrationBtn", "wait 1");
            Assert.Equal("Step 1 of 3", Shows("CalibrateWindow/stepText"));
            // Closed during the countdown, the window captures nothing.
            Run("click CalibrateWindow/CalibrateButton", "click CalibrateWindow/Close", "wait 8");
            Assert.False(Shown("Countdown"));
            Assert.Equal(0f, program.Do(() => SenserManager.Instance.calibrationProgress));
            OpenCalibrationTips();
            Run("click IP_HelpTips/QuickCalibrationBtn", "wait 1");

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
        public void AdvancedCalibrationTakesTheWalkThenThreePosesThenCollects()
        {
            StartProgram();
            Connect();
            OpenCalibrationTips();
            // The tips offer the quick calibration only; the window's mode toggle turns it advanced.
            Run("click IP_HelpTips/QuickCalibrationBtn", "wait 1", "set CalibrateWindow/CalibrationMode on");
            Assert.Equal("Advanced", Shows("CalibrateWindow/CalibratModeLabel"));
            Assert.Equal("Step 1 of 4", Shows("CalibrateWindow/stepText"));

            Run("set CalibrateWindow/isAutoCalibration off", "click CalibrateWindow/CalibrateButton");
            RunUntil(() => Shows("CalibrateWindow/stepText") == "Step 2 of 4", "the walk is captured", 30);
            RunUntil(() => !Shown("CalibrateWindow"), "all four poses are captured", 30);
            Assert.Null(Prompt());
            Assert.True(program.Do(() => SenserManager.Instance.enableReceiveHitData));
        }

        // A sensor tool from the help page's sensor catalogue (its items 11 to 14). The Help tab is
        // hidden at start; its handler is what a click on it calls.
        void OpenFromHelpPage(int item)
        {
            Run("send \"TopMenuUI(Clone)\" OnClickTutorialButton true", "frames 2", "click pageHelp/ContentPage/3", "frames 2", "click pageHelp/ContentPage/" + item);
        }

        [Fact]
        public void GyroscopeCalibrationRetriesAMovedRunThenSucceedsStill()
        {
            StartProgram();
            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_swing.txt"));
            OpenFromHelpPage(11);
            RunUntil(() => Shows("SteadyCalibrateSensor/Panel/OkButton/Label") == "Calibrate", "all the sensors send", 20);
            // The window lists each sensor by its name, in its state's colour.
            string listed = Run("show SteadyCalibrateSensor/Panel/sensors", "show SteadyCalibrateSensor/Panel/bodySensors");
            Assert.Contains("Club \"Club\"", listed);
            Assert.Equal(18, HelpPageTests.Count(listed, "sprite #00FF00"));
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
            StartProgram();
            // Sensor 13 alone, turned every way.
            Hub("ZALROVEX_HUB_RECORDING", Recording("hub_rotate.txt"));
            Hub("ZALROVEX_HUB_SENSORS", "13");
            program.Do(() => EngineHost.LogWriter = new StringWriter());
            OpenFromHelpPage(12);
            RunUntil(() => Shows("RotationCalibrateSensor/Panel/ProgressMessage") == "Connecting the sensors...", "the window starts");
            Run("click RotationCalibrateSensor/Panel/RefreshButton");
            // The window lists each sensor by its name, in its state's colour: the one switched on sends.
            RunUntil(() => Run("show RotationCalibrateSensor/Panel/bodySensors/LeftArm").Contains("sprite #00FF00"), "the window shows the sensor sending");
            Assert.Equal("L upper arm", Shows("RotationCalibrateSensor/Panel/bodySensors/LeftArm"));
            Assert.Contains("sprite #808080", Run("show RotationCalibrateSensor/Panel/bodySensors/Head"));
            RunUntil(() => !Run("show RotationCalibrateSensor/Panel/OkButton").Contains("interactable=false"), "the sensor enters calibration", 20);
            Run("click RotationCalibrateSensor/Panel/OkButton", "click IP_MessageBox2Button/panel/OK");
            RunUntil(() => Shown("RotationCalibrateSensor/Panel/Finish"), "the samples are fitted and written", 30);

            Assert.Equal("Compass calibration finished.", Shows("RotationCalibrateSensor/Panel/Finish/UpdateResultLabel"));
            Assert.Equal(48, program.Do(() => SenserManager.Instance.sensorCaliParams[13].Length));
            Assert.DoesNotContain("Exception", program.Do(() => EngineHost.LogWriter.ToString()));
        }

        [Fact]
        public void SpareSensorWizardSwitchesAllSensorsOffThenGivesTheSpareTheChosenId()
        {
            StartProgram();
            Connect();
            OpenFromHelpPage(14);
            RunUntil(() => Shows("BackupSensorSteps/Panel/OkButton/Label") == "Next", "the wizard starts");
            Run("click BackupSensorSteps/Panel/OkButton");
            RunUntil(() => Shown("BackupSensorSteps/Panel/ChooseChannel"), "every channel's sensors are switched off", 40);
            Assert.Equal(0, Rate("Head"));

            // The spare, a sensor recorded as 5 (left thigh), is switched on at channel 4.
            Hub("ZALROVEX_HUB_SENSORS", "5:2475");
            Run("click BackupSensorSteps/Panel/ChooseChannel/Channels/Channel4");
            RunUntil(() => Shown("BackupSensorSteps/Panel/OkButton"), "the one sensor on channel 4 is found", 20);
            Run("click BackupSensorSteps/Panel/OkButton", "click BackupSensorSteps/Panel/ChooseSegment/Segments/Segment16", "click BackupSensorSteps/Panel/OkButton");
            Assert.Contains("Head", Shows("BackupSensorSteps/PromptLayer/ChangeSensorID/promptSegmentMessage"));
            Run("click BackupSensorSteps/PromptLayer/ChangeSensorID/Change");
            RunUntil(() => Shown("BackupSensorSteps/Panel/Finish"), "the spare sends as the head sensor", 20);

            Assert.Contains("Head", Shows("BackupSensorSteps/Panel/Finish/SelectSegmantMessage"));
            RunUntil(() => Rate("Head") >= 80 && Rate("L thigh") == 0, "the head's row shows the spare's data");
            // The hub goes back to channel 2, with the spare.
            Run("set SenserStatusUI/offset/Channel/dropdown 3");
            RunUntil(() => Shows("SenserStatusUI/offset/Channel/ChannelText") == "Channel 2", "the hub is back on channel 2");
        }

        // A firmware image as the version check reads it: its version uuencoded at 0x400, the test
        // number at 0x404.
        static byte[] Image(int main, int sub, int ctrl, int test)
        {
            byte[] image = new byte[2000];
            new System.Random(main * 1000 + sub * 100 + ctrl).NextBytes(image);
            int[] six = { 0, main >> 4, (main & 0xF) << 2 | sub >> 2, (sub & 3) << 4 | ctrl };
            for (int i = 0; i < 4; i++)
            {
                image[0x400 + i] = (byte)(six[i] == 0 ? 0x60 : six[i] + 0x20);
            }
            image[0x404] = (byte)test;
            return image;
        }

        // The firmware files, the version list of their MD5s and firmware.zip of them all in the
        // server's files; the plain images are where the hub stand-in reads a flashed part's version.
        static string Firmware(string serverData, bool wrongChecksum)
        {
            string folder = TestData.In("firmware-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Dictionary<string, object> version = new Dictionary<string, object>();
            foreach (string name in new[] { "mbh_b.bin", "mbh_a.bin", "mbs_b.bin", "mbs_am0.bin", "mbs_am4.bin" })
            {
                File.WriteAllBytes(Path.Combine(folder, name), Image(2, 1, 3, 0));
                string md5 = string.Empty;
                long length = 0;
                FileHelper.GetMD5HashFromFile(Path.Combine(folder, name), ref md5, ref length);
                version[name] = wrongChecksum ? md5.Replace('a', 'b') : md5;
            }
            File.WriteAllText(Path.Combine(folder, "version"), MiniJSON.Json.Serialize(version));
            Directory.CreateDirectory(Path.Combine(serverData, "files"));
            new FastZip().CreateZip(Path.Combine(serverData, "files", "firmware.zip"), folder, false, null);
            return folder;
        }

        [Fact]
        public void FirmwareUpdateDownloadsChecksAndFlashesEveryPartThatIsBehind()
        {
            string serverData = TestData.In("server-" + Guid.NewGuid().ToString("N"));
            Hub("ZALROVEX_HUB_FIRMWARE_DIR", Firmware(serverData, false));
            Hub("ZALROVEX_HUB_SENSORS", "16-17");
            BackEndServer server = new BackEndServer(0, serverData);
            server.Start();
            try
            {
                StartProgram("{\"FirmwareDownloadAddr\": \"" + server.BaseUrl + "/files/\"}");
                // The support password stays in front of the update.
                OpenFromHelpPage(13);
                Run("frames 2", "type BackupSensorPasswd/Panel/inputPasswd guess", "click BackupSensorPasswd/Panel/btnOK");
                Assert.True(Shown("BackupSensorPasswd/Panel/passWordtip"));
                Assert.False(Shown("UpdateFirmware"));
                Run("click BackupSensorPasswd/Panel/Close", "wait 1");
                // Behind it: what its OK opens.
                program.Do(() => Singleton<ApplicationUI>.Instance.openWindowObject<FirmwareUpdateHubController>(WINDOWOBJECT_TYPE.IP_FIRMWARE_UPDATE, SHOW_EFFECT.ZOOM, true, false).name);
                RunUntil(() => Shows("UpdateFirmware/Panel/ProgressMessage") == "Switch on the sensors to update, then press Connect.", "the firmware is downloaded and checked");
                Assert.Contains("[input \"2.1.3.0\"]", Run("show UpdateFirmware/Panel/Latest/sensorFirmware3"));

                Run("click IP_MessageBox1Button/Panel/OK", "click UpdateFirmware/Panel/connectBtn");
                RunUntil(() => !Run("show UpdateFirmware/Panel/startBtn").Contains("interactable=false"), "the versions are read and compared", 40);
                Assert.Equal("Head", Shows("UpdateFirmware/Panel/itemContents/SensorItem1/sensorTitle"));
                Assert.Equal("1.0.1.0", Shows("UpdateFirmware/Panel/itemContents/SensorItem1/firmware1Title"));

                Run("click UpdateFirmware/Panel/startBtn");
                RunUntil(() => Shows("UpdateFirmware/Panel/ProgressMessage") == "The update succeeded.", "every part is flashed and read back", 90);
                Assert.Equal("2.1.3.0", Shows("UpdateFirmware/Panel/itemContents/SensorItem1/firmware3Title"));
                Assert.Equal("Done", Shows("UpdateFirmware/Panel/itemContents/SensorItem2/NoteTitle"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void FirmwareWhoseChecksumDiffersIsRefused()
        {
            string serverData = TestData.In("server-" + Guid.NewGuid().ToString("N"));
            Firmware(serverData, true);
            BackEndServer server = new BackEndServer(0, serverData);
            server.Start();
            try
            {
                StartProgram("{\"FirmwareDownloadAddr\": \"" + server.BaseUrl + "/files/\"}");
                program.Do(() => Singleton<ApplicationUI>.Instance.openWindowObject<FirmwareUpdateHubController>(WINDOWOBJECT_TYPE.IP_FIRMWARE_UPDATE, SHOW_EFFECT.ZOOM, true, false).name);
                RunUntil(() => (Shows("UpdateFirmware/Panel/ProgressMessage") ?? "").StartsWith("Download failed: Checksum"), "the download is refused");
                Assert.Contains("interactable=false", Run("show UpdateFirmware/Panel/connectBtn"));
            }
            finally
            {
                server.Stop();
            }
        }

        [Fact]
        public void RecordedHubTrafficIsReplayedByTheSimulatedDevice()
        {
            StartProgram("{\"SaveSerialPortData\": true}");
            Connect();
            program.Stop();
            AppDomain.Unload(domain);
            program = null;
            // The recorder writes its hex lines beside the fixed folder (the folder's name and the
            // file's run together here); the replay lists the folder and opens the name beside it.
            string folder = Path.GetDirectoryName(Path.Combine(DataFolder, ExtensionArgus));
            string recorded = Directory.GetFiles(DataFolder, Path.GetFileName(folder) + "positiondata*.txt")[0];
            Assert.StartsWith("FD ", File.ReadAllLines(recorded)[0]);
            File.Copy(recorded, Path.Combine(folder, Path.GetFileName(recorded).Substring(Path.GetFileName(folder).Length)));

            // No hub at all: the simulated device plays the recording.
            Hub("ZALROVEX_HUB_PORT", "COM9");
            StartProgram("{\"SerialPortSimu\": true}");
            Run("click SenserStatusUI/offset/Connect", "click IP_HelpTips/okButtonGameObject");
            RunUntil(() => Rate("Head") > 0 && Rate("Club") > 0, "the replayed sensors send");
            Assert.Equal(EnumConnectionStatus.Connect, program.Do(() => SenserManager.Instance.currentConnectionStatus));
        }
    }
}
