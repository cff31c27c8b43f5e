using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using Client.Utils;
using PdfSharp.Pdf.IO;
using Player;
using PritaTix.client;
using UnityEngine;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The swing report from the player: a saved swing's report box in the history window, prompt 5047, the
    /// captures and values, the report window's pages and comments, and the PDF on the Desktop.
    /// </summary>
    public class ReportTests : IDisposable
    {
        const string Window = "Anchor_SnapShot/";
        readonly Session session = StartTests.StartProgram();
        // The Desktop the report is written to (Mono reads it from XDG_DESKTOP_DIR).
        readonly string desktop = TestData.In("Desktop-" + Guid.NewGuid().ToString("N"));

        public ReportTests()
        {
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", desktop);
        }

        public void Dispose()
        {
            Environment.SetEnvironmentVariable("XDG_DESKTOP_DIR", null);
            session.Close();
            StartTests.EndProgram();
        }

        void RunUntil(Func<bool> done, string what)
        {
            for (int i = 0; i < 400 && !done(); i++)
            {
                session.Execute("wait 0.05");
            }
            Assert.True(done(), what);
        }

        static SnapShotPDFController Report
        {
            get { return UnityEngine.Object.FindObjectOfType<SnapShotPDFController>(); }
        }

        // GraphSwing (pelvis 45 degrees back at the top) saved with the 7 iron as a capture of the given model.
        HitConfigData SaveSwing(EnumModelType model, bool radar = false)
        {
            SwingClubData swing = GraphSwing.Make();
            var keys = new Dictionary<HitState, int>();
            for (int i = 0; i < swing.peakData.Count; i++)
            {
                keys[(HitState)i] = swing.peakData[i];
            }
            EnumModelType shown = ClientConfig.modelType;
            ClientConfig.modelType = model;
            DataManager.Instance.CurrentApplyUser.bagInfo.setCurrentClubByClubNum(7);
            HitConfigData config = DataManager.Instance.AsyncSaveSwingClubData(swing.hitData, keys, DataManager.Instance.CurrentApplyUser, "Report", "", "", "", "", null);
            ClientConfig.modelType = shown;
            RunUntil(() => DataManager.Instance.ReadSwingClubData(config) != null, "the swing is saved");
            if (radar)
            {
                // As the save's callback keeps a FlightScope shot with the swing.
                string xml = "<FlightScopeResult><ClubheadSpeed>42.5</ClubheadSpeed><CarryDist>182.3</CarryDist><Smash>1.45</Smash></FlightScopeResult>";
                var shot = (FlightScopeResultData)new XmlSerializer(typeof(FlightScopeResultData)).Deserialize(new StringReader(xml));
                shot.refresh();
                RadarRealData tiles = new RadarRealData();
                tiles.getData(shot);
                DataManager.Instance.WriteFlightScopeData(tiles, config);
                config.radarType = RadarType.FilghtScope;
                DataManager.Instance.WriteSwingMapping(config);
            }
            return config;
        }

        // Ticks the swing's report box in the history window and answers prompt 5047, until the report window shows.
        void MakeReport(HitConfigData config)
        {
            StartTests.Run(session, "click CameraAreaUI/CameraAreaParent/CameraArea_01/LeftOpen", "wait 0.5");
            GameObject row = SceneText.Find("HistoryListWindowSwing/Swings/Content").GetComponentsInChildren<HLSSwingData>()
                .First(r => r.HitDateConfig == config).gameObject;
            // The row hides its report box (HLSSwingData.Initialization shows it, then hides it again): its handler, as a tick calls it.
            string prompt = StartTests.Run(session, "send \"" + SwingViewTests.RowPath(row) + "\" OnClickReport true", "wait 0.5", "show IP_MessageBox2Button");
            Assert.Contains("Make the report of this swing?", prompt);
            StartTests.Run(session, "click IP_MessageBox2Button/panel/OK");
            RunUntil(() => Report != null && Report.isActiveAndEnabled && Report.LeftpageList.Count > 0, "the report window shows its pages");
        }

        static CreatePDFPageEnum[] Pages()
        {
            return Report.LeftpageList.Keys.ToArray();
        }

        // The one-button prompt shows the message of the given prompt row.
        void AssertPrompt(int id)
        {
            string shown = StartTests.Run(session, "show IP_MessageBox1Button");
            Assert.Contains("text \"" + Client.Language.LanguageCommon.getStringMessage(id) + "\"", shown);
        }

        const string PageList = Window + "editPdfContent/Left/Pages/";

        [Fact]
        public void AReportCapturesTheKeyFramesAndTheValuesOfTheSwing()
        {
            HitConfigData config = SaveSwing(EnumModelType.FullBody);
            MakeReport(config);

            string folder = Path.Combine(config.GetHitConfigDataDir(), "SnapShotPDF");
            Assert.Equal(32, Directory.GetFiles(folder, "*_*.png").Length);
            Assert.True(File.Exists(Path.Combine(folder, "PDFImage", "title.png")));
            // At the top the ribcage has turned 90 degrees back and the pelvis 45.
            var values = (Dictionary<string, object>)MiniJSON.Json.Deserialize(File.ReadAllText(Path.Combine(folder, "values.txt")));
            Assert.Equal("-90", values["10-1"]);
            Assert.Equal("-45", values["10-2"]);
            string shown = StartTests.Run(session, "click " + PageList + "2_page", "show " + Window + "editPdfContent/Center");
            Assert.Contains("Value6 \"45°Closed\"", shown);
        }

        [Fact]
        public void ASwingWhoseFileCannotBeReadMakesNoReportAndGivesTheScreenBack()
        {
            HitConfigData config = SaveSwing(EnumModelType.FullBody);
            File.Delete(config.GetSwingDataFileName());
            File.Delete(config.GetEncryptSwingDataFileName());
            StartTests.Run(session, "click CameraAreaUI/CameraAreaParent/CameraArea_01/LeftOpen", "wait 0.5");
            GameObject row = SceneText.Find("HistoryListWindowSwing/Swings/Content").GetComponentsInChildren<HLSSwingData>()
                .First(r => r.HitDateConfig == config).gameObject;
            StartTests.Run(session, "send \"" + SwingViewTests.RowPath(row) + "\" OnClickReport true", "wait 0.5", "click IP_MessageBox2Button/panel/OK");
            // The capture hid the main screen; the failed read gives it back, with no report window.
            RunUntil(() => UnityEngine.Object.FindObjectOfType<MainUI>().anchor_Left.gameObject.activeSelf, "the screen comes back");
            Assert.False(Report != null && Report.isActiveAndEnabled);
        }

        [Fact]
        public void TheChosenPagesAndCommentsAreWrittenToThePdf()
        {
            HitConfigData config = SaveSwing(EnumModelType.FullBody, radar: true);
            MakeReport(config);
            Assert.Equal(10, Pages().Length);
            Directory.CreateDirectory(desktop);

            // Every page starts ticked; the lead wrist page is unticked, the address page gets a comment.
            StartTests.Run(session, "click " + PageList + "4_page/Check", "click " + PageList + "1_page",
                "type " + Window + "editPdfContent/Center/Comment Keep the spine tilt", "click " + Window + "editPdfContent/Center/Generate", "wait 0.5");
            string pdf = Directory.GetFiles(desktop, "*.pdf").Single();
            // The title page and nine of the ten pages.
            Assert.Equal(10, PdfReader.Open(pdf, PdfDocumentOpenMode.Import).PageCount);
            Assert.Equal("Keep the spine tilt", config.PDFCommentList["Position at address"]);
            Assert.True(config.isGenerateReport);
            AssertPrompt(5037);
        }

        [Fact]
        public void TheBalancePageNeedsTheFullBodyAndTheRadarPageRadarDataAndAFailedWriteIsTold()
        {
            HitConfigData config = SaveSwing(EnumModelType.UpperBody);
            MakeReport(config);
            Assert.DoesNotContain(CreatePDFPageEnum.Pelvis_Sway_Thrust_Lift, Pages());
            Assert.DoesNotContain(CreatePDFPageEnum.RadarData, Pages());
            Assert.Equal(8, Pages().Length);

            // No Desktop folder: the PDF can't be saved.
            StartTests.Run(session, "click " + Window + "editPdfContent/Center/Generate", "wait 0.5");
            Assert.False(Directory.Exists(desktop));
            Assert.False(config.isGenerateReport);
            AssertPrompt(5019);
        }
    }
}
