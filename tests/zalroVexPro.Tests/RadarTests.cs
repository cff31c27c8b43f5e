using System;
using System.IO;
using System.Linq;
using Client.Utils;
using Player;
using Radar;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The launch radar jobs against the radar stand-in on a free loopback port, set through the radar
    /// window as a user does.
    /// </summary>
    public class RadarTests : IDisposable
    {
        readonly RadarDevice radar;
        readonly ProgramRun run;
        readonly Session session;

        public RadarTests()
        {
            radar = new RadarDevice(0);
            radar.Start();
            run = new ProgramRun();
            session = run.Session;
            run.RunUntil(() => UnityEngine.Object.FindObjectOfType<RadarMonitor>() != null, "the camera area has made the radar monitor");
            run.RunUntil(() => MainUIContext.Instance.currentPage == PageType.Review, "the top menu has opened its first page");
            // The Swing page, where the monitor takes shots (its tab is hidden as shipped; see SWINGVIEW's tests).
            session.Execute("send \"TopMenuUI(Clone)\" OnClickSwingButton true");
            session.Execute("frames 2");
        }

        public void Dispose()
        {
            run.Dispose();
            radar.Stop();
        }

        // The radar button of the player bar opens the radar window, where the user picks the radar and its address.
        void SetRadar(string toggle)
        {
            session.Execute("click Radar");
            session.Execute("set GlofRadarWindowUI/panel/" + toggle + " on");
            session.Execute("type GlofRadarWindowUI/panel/HostAdr 127.0.0.1");
            session.Execute("type GlofRadarWindowUI/panel/PortNo " + radar.Port);
            session.Execute("click GlofRadarWindowUI/panel/Submit");
        }

        [Fact]
        public void TheRadarWindowConnectsTheMonitorWhichKeepsTheHeartbeat()
        {
            SetRadar("1FlightScope");
            run.RunUntil(() => radar.ClientCount == 1, "the monitor connects");
            run.RunUntil(() => radar.HeartbeatBytes >= 2, "the heartbeat arrives");
            Assert.True(MonoSingleton<RadarDataManager>.Instance.isConnected);
            Assert.Equal("127.0.0.1", PlayerPrefs.GetString("FlightScopeIpStr"));
        }

        static string Shot(string file)
        {
            return File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "../../../../data", file));
        }

        string Tile(string title)
        {
            RadarDetailItem tile = GameObject.Find("ReviewList").GetComponentsInChildren<RadarDetailItem>().First(t => t.Title == title);
            return tile.transform.Find("value").GetComponent<Text>().text;
        }

        // A shot of the radar chosen in the radar window, once the monitor has it.
        void Shoot(string toggle, string file)
        {
            SetRadar(toggle);
            run.RunUntil(() => radar.ClientCount == 1 && MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor connects");
            radar.SendShot(Shot(file));
            run.RunUntil(() => MonoSingleton<RadarMonitor>.Instance.isGetRealData, "the shot arrives");
            session.Execute("frames 3");
        }

        [Fact]
        public void AShotFromEitherRadarShowsAsTilesWithUnitsFaceToPathAndTheShotShape()
        {
            Shoot("1FlightScope", "radar_flightscope_shot.xml");
            Assert.Equal("<size=24>3.5</size><size=16> deg</size>", Tile("Face to Path"));
            Assert.Equal("<size=24>153.0</size><size=16> mph</size>", Tile("Clubhead Speed"));
            Assert.Equal("<size=24>Push Slice</size><size=16> </size>", Tile("Trajectory"));

            Shoot("2TrackMan", "radar_trackman_shot.xml");
            Assert.Equal("<size=24>1.6</size><size=16> deg</size>", Tile("Face to Path"));
            // Spin axis -6.5 to the left of the line: a pull draw, which the tile names a hook.
            Assert.Equal("<size=24>Hook</size><size=16> </size>", Tile("Trajectory"));
        }

        [Fact]
        public void SavingTheSwingSavesItsRadarDataWhichTheReplayShowsAgain()
        {
            Shoot("1FlightScope", "radar_flightscope_shot.xml");
            BagInfo bag = DataManager.Instance.CurrentUser.bagInfo;
            bag.currentClubId = bag.clubs[0].uid;
            HitConfigData config = DataManager.Instance.AsyncSaveSwingClubData(Enumerable.Range(0, 3).Select(i => new HitData()).ToList(),
                new System.Collections.Generic.Dictionary<HitState, int>(), DataManager.Instance.CurrentUser, "Range day", "", "1", "2", "3", null);
            run.RunUntil(() => DataManager.Instance.ReadSwingClubData(config) != null, "the swing is saved");
            // What the save's callback does once the swing's files are written, with the saved swing on the figure.
            PeopleMag.Instance.FirstPeople.CurrentHitConfigData = config;
            PeopleMag.Instance.GenerateSnapShotListCallback();
            Assert.Equal(RadarType.FilghtScope, config.radarType);
            Assert.Equal(42.5f, DataManager.Instance.ReadFlightScopeData(config).ClubSpeed.value, 3);

            UnityEngine.Object.FindObjectOfType<TopMenuController>().OnClickReviewButton(true);
            PeopleMag.Instance.HistoryPlay(config);
            run.RunUntil(() => Tile("Face to Path") == "<size=24>3.5</size><size=16> deg</size>", "the replay shows the saved shot");

        }

        [Fact]
        public void WhenTheLinkDropsTheMonitorNoticesAndSubmittingTheRadarAgainReconnects()
        {
            // With the raw log on, each read of the link leaves a block in the log.
            Base.It.ConfigData.isLogRawRadarData = true;
            SetRadar("1FlightScope");
            run.RunUntil(() => MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor connects");
            radar.DropClients();
            run.RunUntil(() => !MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor notices the drop");
            // The reader stops at the closed link rather than reading it again and again.
            string log = MonoSingleton<RadarDataManager>.Instance.strpath;
            run.RunUntil(() => File.Exists(log), "the closed link's read is logged");
            long size = new FileInfo(log).Length;
            System.Threading.Thread.Sleep(500);
            Base.It.ConfigData.isLogRawRadarData = false;
            Assert.Equal(size, new FileInfo(log).Length);

            SetRadar("1FlightScope");
            run.RunUntil(() => radar.ClientCount == 1 && MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor reconnects");
            radar.SendShot(Shot("radar_flightscope_shot.xml"));
            run.RunUntil(() => MonoSingleton<RadarMonitor>.Instance.isGetRealData, "a shot arrives on the new link");
        }
    }
}
