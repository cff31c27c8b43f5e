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
            UnityEngine.Object.FindObjectOfType<TopMenuController>().OnClickSwingButton(true);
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

        [Fact]
        public void AShotFromEitherRadarShowsAsTilesWithUnitsFaceToPathAndTheShotShape()
        {
            SetRadar("1FlightScope");
            run.RunUntil(() => radar.ClientCount == 1, "the monitor connects");
            radar.SendShot(Shot("radar_flightscope_shot.xml"));
            run.RunUntil(() => MonoSingleton<RadarMonitor>.Instance.isGetRealData, "the FlightScope shot arrives");
            session.Execute("frames 3");
            Assert.Equal("<size=24>3.5</size><size=16> deg</size>", Tile("Face to Path"));
            Assert.Equal("<size=24>153.0</size><size=16> mph</size>", Tile("Clubhead Speed"));
            Assert.Equal("<size=24>Push Slice</size><size=16> </size>", Tile("Trajectory"));

            SetRadar("2TrackMan");
            run.RunUntil(() => radar.ClientCount == 1 && MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor connects as TrackMan");
            radar.SendShot(Shot("radar_trackman_shot.xml"));
            run.RunUntil(() => MonoSingleton<RadarMonitor>.Instance.isGetRealData, "the TrackMan shot arrives");
            session.Execute("frames 3");
            Assert.Equal("<size=24>1.6</size><size=16> deg</size>", Tile("Face to Path"));
            // Spin axis -6.5 to the left of the line: a pull draw, which the tile names a hook.
            Assert.Equal("<size=24>Hook</size><size=16> </size>", Tile("Trajectory"));
        }

        [Fact]
        public void WhenTheLinkDropsTheMonitorNoticesAndSubmittingTheRadarAgainReconnects()
        {
            SetRadar("1FlightScope");
            run.RunUntil(() => MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor connects");
            radar.DropClients();
            run.RunUntil(() => !MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor notices the drop");

            SetRadar("1FlightScope");
            run.RunUntil(() => radar.ClientCount == 1 && MonoSingleton<RadarDataManager>.Instance.isConnected, "the monitor reconnects");
            radar.SendShot(Shot("radar_flightscope_shot.xml"));
            run.RunUntil(() => MonoSingleton<RadarMonitor>.Instance.isGetRealData, "a shot arrives on the new link");
        }
    }
}
