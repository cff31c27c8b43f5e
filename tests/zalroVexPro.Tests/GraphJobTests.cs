using System.Collections.Generic;
using System.IO;
using System.Linq;
using Client.Utils;
using Player;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.Graph;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// The swing graph jobs from the player: a saved swing is replayed from the history window, and the right-hand
    /// graph panel is driven with the player's commands.
    /// </summary>
    public class GraphJobTests : System.IDisposable
    {
        const string List = "GraphUI/simpleGraphController/verticelGraph/scrollGrid/";

        public void Dispose()
        {
            StartTests.EndProgram();
        }

        // Saves the swing as a recording is saved and plays it in the left figure (or the right one) as the
        // user does: the view's history button, then the swing's row.
        static SwingClubData Replay(Session session, SwingClubData swing, bool second = false)
        {
            var states = new Dictionary<HitState, int>();
            for (int i = 0; i < swing.peakData.Count; i++)
            {
                if (swing.peakData[i] >= 0) states[(HitState)i] = swing.peakData[i];
            }
            HitConfigData config = Singleton<DataManager>.Instance.AsyncSaveSwingClubData(swing.hitData, states, swing.userInfo, "graph", "", "", "", "", null);
            StartTests.Run(session, "frames 3", "click CameraAreaUI/CameraAreaParent/" + (second ? "CameraArea_02/RightOpen" : "CameraArea_01/LeftOpen"), "wait 0.5");
            GameObject row = SceneText.Find("HistoryListWindowSwing/Swings/Content").GetComponentsInChildren<HLSSwingData>().First(r => r.HitDateConfig.swingVersion.id == config.swingVersion.id).gameObject;
            StartTests.Run(session, "click \"" + SceneText.PathOf(row) + "\"");
            People figure = MonoSingleton<PeopleMag>.Instance.G_PeopleList[second ? 1 : 0];
            // The swing is read from its file on another thread.
            RunUntil(session, () => figure.CurrentSwingClubData != null && figure.CurrentSwingClubData.syncVersion.id == config.swingVersion.id && figure.IsCanPlay());
            StartTests.Run(session, "frames 30");
            return figure.CurrentSwingClubData;
        }

        // Playback and the reading of files go by the wall clock: the frames run until the condition holds.
        static void RunUntil(Session session, System.Func<bool> done)
        {
            for (int i = 0; i < 100 && !done(); i++)
            {
                StartTests.Run(session, "wait 0.1");
            }
            Assert.True(done());
        }

        // The swing of the player the program has chosen, played with the club of the given number.
        static SwingClubData Swing(int club)
        {
            SwingClubData swing = GraphSwing.Make();
            swing.userInfo = FileSave.Copy(Singleton<DataManager>.Instance.CurrentApplyUser);
            swing.userInfo.bagInfo.setCurrentClubByClubNum(club);
            return swing;
        }

        static Text Label(string path)
        {
            return SceneText.Find(path).GetComponent<Text>();
        }

        static bool OutOfRange(string item)
        {
            return !SceneText.Find(item + "/highlightImg").GetComponent<ALROVO.EOutLine>().isClear;
        }

        [Fact]
        public void TheCurvesOfAReplayedSwingFollowThePlayCursorAndZoomInAndOut()
        {
            Session session = StartTests.StartProgram();
            SwingClubData swing = Replay(session, Swing(1));
            People people = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];

            // The list holds the Graph table's charts in their order; the first is drawn from the cached picture.
            string shown = StartTests.Run(session, "show " + List + "SimpleVec_item0000", "show " + List + "SimpleVec_item0001/tableNamelabel");
            Assert.Contains("tableNamelabel \"Kinematic sequence\"", shown);
            Assert.Contains("\"Centre of mass sway, thrust and lift\"", shown);
            RawImage curve = SceneText.Find(List + "SimpleVec_item0000/texture").GetComponent<RawImage>();
            Assert.Equal(330, curve.texture.width);
            Assert.True(File.Exists(Path.Combine(CommonVariable.GraphCachePath, SwingCurveImageFactory.GetGraphPictureName(GraphGridType.SimpleVec, GraphType.Curve, swing.syncVersion.id, 1))));
            // The top and impact are marked, and the colour tiles show the curves' values where the play cursor
            // is; its line moves with it.
            Assert.True(SceneText.Find(List + "SimpleVec_item0000/p4_line").GetComponent<RectTransform>().anchoredPosition.x
                < SceneText.Find(List + "SimpleVec_item0000/p7_line").GetComponent<RectTransform>().anchoredPosition.x);
            float[] club = swing.dataStore.GetCounterStore(HitDataCounterType.ClubAngleSpeed);
            RectTransform cursor = SceneText.Find(List + "SimpleVec_item0000/ProgressLine").GetComponent<RectTransform>();
            StartTests.Run(session, "set PlayerUI/playerUI/Speed 3", "click PlayerUI/playerUI/Play");
            RunUntil(session, () => cursor.gameObject.activeSelf);
            float x = cursor.anchoredPosition.x;
            int index = people.PlayCurrentIndex;
            Assert.Equal(string.Format("Club: {0:F0}", club[index]), Label(List + "SimpleVec_item0000/titleGrid/YValueTile_3/valueLabel").text);
            RunUntil(session, () => people.PlayCurrentIndex > index);
            Assert.Equal(string.Format("Club: {0:F0}", club[people.PlayCurrentIndex]), Label(List + "SimpleVec_item0000/titleGrid/YValueTile_3/valueLabel").text);
            Assert.True(cursor.anchoredPosition.x > x);

            // The small charts of the list don't zoom.
            var small = SceneText.Find(List + "SimpleVec_item0000").GetComponent<ScrollCurveImageGraphItem>();
            int[] smallRange = (int[])small.graphCalcData.CurveRange.Clone();
            StartTests.Run(session, "drag " + List + "SimpleVec_item0000/texParentRect 0.72 0.26");
            Assert.Equal(smallRange, small.graphCalcData.CurveRange);

            // A click enlarges the chart over the strip of the others; its buttons go to full size and back.
            StartTests.Run(session, "click " + List + "SimpleVec_item0000", "wait 0.2");
            Assert.Equal(SimpleShowType.BigAndHorizontal, GraphContext.Instance.CurrentSimpleShowType);
            Assert.Contains("\"Kinematic sequence\"", StartTests.Run(session, "show GraphUI/simpleGraphController/bigItemParent"));
            string big = "GraphUI/simpleGraphController/bigItemParent/ScrollVerticelImageGraphItem/itemButtonUI/";

            // A drag across the big chart zooms its curves to the dragged span and its time axis to their times:
            // the plot lies between 3 and 95 % of the picture's width, so 72 to 26 % is its middle half. Its button
            // shows the whole again.
            string bigPath = "GraphUI/simpleGraphController/bigItemParent/ScrollVerticelImageGraphItem/";
            var bigChart = SceneText.Find(bigPath).GetComponent<ScrollCurveImageGraphItem>();
            RawImage bigPicture = SceneText.Find(bigPath + "texture").GetComponent<RawImage>();
            int[] range = (int[])bigChart.graphCalcData.CurveRange.Clone();
            string[] axis = bigChart.XAxisLableArray.Select(label => label.text).ToArray();
            Texture whole = bigPicture.texture;
            StartTests.Run(session, "drag " + bigPath + "texParentRect 0.72 0.26");
            RunUntil(session, () => bigPicture.texture != whole);
            int[] zoomed = bigChart.graphCalcData.CurveRange;
            Assert.InRange(zoomed[0], range[0] + (range[1] - range[0]) / 4 - 1, range[0] + (range[1] - range[0]) / 4 + 1);
            Assert.InRange(zoomed[1], range[0] + (range[1] - range[0]) * 3 / 4 - 1, range[0] + (range[1] - range[0]) * 3 / 4 + 1);
            Assert.Equal(string.Format("{0:F1}", bigChart.graphCalcData.XValue[zoomed[0]]), bigChart.XAxisLableArray[0].text);
            StartTests.Run(session, "click " + big + "dragLargenButton", "wait 0.2");
            Assert.Equal(range, bigChart.graphCalcData.CurveRange);
            Assert.Equal(axis, bigChart.XAxisLableArray.Select(label => label.text));
            StartTests.Run(session, "click " + big + "zoomOutButton", "wait 0.2");
            Assert.Equal(SimpleShowType.FullScreen, GraphContext.Instance.CurrentSimpleShowType);
            Assert.Equal(1288, SceneText.Find("GraphUI/simpleGraphController/bigItemParent/ScrollVerticelImageGraphItem/texture").GetComponent<RawImage>().texture.width);
            StartTests.Run(session, "click " + big + "zoomInButton", "wait 0.2", "click " + big + "zoomInButton", "wait 0.2");
            Assert.Equal(SimpleShowType.Verticel, GraphContext.Instance.CurrentSimpleShowType);
            Assert.True(SceneText.Find(List + "SimpleVec_item0000").activeInHierarchy);
            session.Close();
        }

        [Fact]
        public void The3DViewShowsHistogramsAndTheSwayAndWristBarsOfTheCurrentFrame()
        {
            Session session = StartTests.StartProgram();
            ClientConfig.graphShowGraph = GraphShowGrade.All;
            SwingClubData swing = Replay(session, Swing(1));
            People people = MonoSingleton<PeopleMag>.Instance.G_PeopleList[0];

            StartTests.Run(session, "click GraphUI/menu/threedChartToggle", "wait 0.3");

            // The kinematic sequence is a 3D histogram, drawn by its camera into the chart's texture.
            Assert.Equal(GraphType.Histogram, GraphContext.Instance.CurrentGraphType);
            Assert.Equal(300, SceneText.Find(List + "SimpleVec_item0000/texture").GetComponent<RawImage>().texture.width);
            // The pelvis moves (sway and lift: this chart leaves thrust out) and the wrist angles are bars at the
            // frame the progress bar is moved to.
            StartTests.Run(session, "set PlayerUI/playerUI/anchor_progress/progress 0.75", "frames 1");
            int frame = people.PlayCurrentIndex;
            Assert.InRange(frame, 100, 199);
            float sway = swing.dataStore.GetCounterStore(HitDataCounterType.HipSway)[frame];
            string pelvis = List + "SimpleVec_item0003/threeAxisGraphItem/";
            Assert.Equal(string.Format("Pelvis sway: {0:F1}", sway / 25.4f), Label(pelvis + "offset_COM/x_AxisBarItem/_colorItme/valueLabel").text);
            Assert.False(SceneText.Find(pelvis + "offset_COM/z_AxisBarItem").activeSelf);
            string wrist = List + "SimpleVec_item0002/threeAxisGraphItem/";
            Assert.True(SceneText.Find(wrist + "offset_WristAngle").activeSelf);
            Assert.False(SceneText.Find(wrist + "offset_COM").activeSelf);
            // Each wrist bar shows what the curve view's tile of its angle shows at that frame.
            string[] bars = new[] { "FE", "UR", "SP" }.Select(bar => Label(wrist + "offset_WristAngle/wristItem/CurrentLabel_" + bar).text).ToArray();
            StartTests.Run(session, "click GraphUI/menu/curveToggle", "wait 0.3");
            Assert.Equal(frame, people.PlayCurrentIndex);
            string tiles = string.Join(", ", Enumerable.Range(0, 3).Select(i => Label(List + "SimpleVec_item0002/titleGrid/YValueTile_" + i + "/valueLabel").text));
            string[] angles = { "Flexion|Extension", "Ulnar deviation|Radial deviation", "Supination|Pronation" };
            for (int i = 0; i < 3; i++)
                Assert.Matches("(" + angles[i] + "): " + bars[i] + "(,|$)", tiles);
            session.Close();
        }

        [Fact]
        public void TheKeyDataAreColouredAgainstTheClubsRangesInInchesOrCentimetres()
        {
            Session session = StartTests.StartProgram();
            Replay(session, Swing(6));
            string table = "GraphUI/simpleGraphController/keyDataGraph/";

            // With the 6 iron the pelvis turn at the top is inside -46 to -34, the 45 degrees through at impact
            // past 20 to 40; the sway of 4.5 inches at impact is inside 3 to 5.
            string shown = StartTests.Run(session, "click GraphUI/menu/keyDataToggle", "show " + table + "PelvisRotation", "show " + table + "PelvisSway/PelvisSway_I");
            Assert.Contains("curValueTxt \"45 <color=#00cc00>C</color>\"\n    thresholdValueTxt \"34 <color=#00cc00>C</color> - 46 <color=#00cc00>C</color>\"", shown);
            Assert.False(OutOfRange(table + "PelvisRotation/PelvisRotationItem_T"));
            Assert.Contains("curValueTxt \"45 <color=#ffff00>O</color>\"\n    thresholdValueTxt \"20 <color=#ffff00>O</color> - 40 <color=#ffff00>O</color>\"", shown);
            Assert.True(OutOfRange(table + "PelvisRotation/PelvisRotationItem_I"));
            Assert.Contains("curValueTxt \"4.5 <color=#ffff00>T</color>\"", shown);
            Assert.False(OutOfRange(table + "PelvisSway/PelvisSway_I"));

            // In metric units the sway and its range are in centimetres.
            Base.It.ConfigData.isMetricUnit = true;
            try
            {
                shown = StartTests.Run(session, "click GraphUI/menu/curveToggle", "click GraphUI/menu/keyDataToggle", "show " + table + "PelvisSway/PelvisSway_I");
                Assert.Contains("curValueTxt \"11.4 <color=#ffff00>T</color>\"", shown);
                Assert.Contains("thresholdValueTxt \"7.6 <color=#ffff00>T</color> - 12.7 <color=#ffff00>T</color>\"", shown);
                Assert.False(OutOfRange(table + "PelvisSway/PelvisSway_I"));
            }
            finally
            {
                Base.It.ConfigData.isMetricUnit = false;
            }

            // The hybrid is held to the driver's ranges, as the woods are: 45 degrees through at impact is inside
            // 28 to 48.
            Replay(session, Swing(10));
            shown = StartTests.Run(session, "click GraphUI/menu/curveToggle", "click GraphUI/menu/keyDataToggle", "show " + table + "PelvisRotation/PelvisRotationItem_I");
            Assert.Contains("thresholdValueTxt \"28 <color=#ffff00>O</color> - 48 <color=#ffff00>O</color>\"", shown);
            Assert.False(OutOfRange(table + "PelvisRotation/PelvisRotationItem_I"));
            session.Close();
        }

        [Fact]
        public void CompareShowsTheCurvesAndKeyDataOfTwoSwingsSideBySide()
        {
            Session session = StartTests.StartProgram();
            StartTests.Run(session, "click TopMenuUI/rect_Anchor1/compareToggle");
            SwingClubData first = Replay(session, Swing(10));
            SwingClubData second = Swing(6);
            for (int i = 0; i < second.hitData.Count; i++)
            {
                second.hitData[i].skeletonsData[(int)SkeletonType.Hips].rotation *= 0.5f;
            }
            Replay(session, second, true);
            StartTests.Run(session, "wait 2");

            // Each chart of the list holds the same graph for both swings.
            string pair = "GraphUI/compareGraphController/verticelGraph/scrollGrid/CompareVec_item0000/grip/";
            string shown = StartTests.Run(session, "show " + pair);
            Assert.Contains("CompareVec_item0000_0", shown);
            Assert.Contains("CompareVec_item0000_1", shown);
            Assert.Equal(2, System.Text.RegularExpressions.Regex.Matches(shown, "\"Kinematic sequence\"").Count);
            var it0 = SceneText.Find(pair + "CompareVec_item0000_0").GetComponent<ScrollCurveImageGraphItem>();
            Assert.NotNull(SceneText.Find(pair + "CompareVec_item0000_1/texture").GetComponent<RawImage>().texture);

            // A click on a chart shows the pair big; another brings the list back.
            StartTests.Run(session, "click " + pair + "CompareVec_item0000_0", "wait 0.3");
            Assert.Equal(CompareShowType.Big, GraphContext.Instance.CurrentCompareShowType);
            Assert.Equal(GraphGridType.CompareVecBig, it0.itemType);
            Assert.Equal(new Vector2(1280, 630), SceneText.Find("GraphUI/compareGraphController/verticelGraph/scrollGrid").GetComponent<GridLayoutGroup>().cellSize);
            StartTests.Run(session, "click " + pair + "CompareVec_item0000_0", "wait 0.3");
            Assert.Equal(CompareShowType.Verticel, GraphContext.Instance.CurrentCompareShowType);

            // The key data show both swings' pelvis turns at the top, 45 degrees and half of it (22.5, rounded to
            // even), each against its club's range: the hybrid's (the driver's) and the 6 iron's.
            string keys = "GraphUI/compareGraphController/keyDataGraph/";
            shown = StartTests.Run(session, "click GraphUI/menu/keyDataToggle", "show " + keys + "PelvisRotation/PelvisRotationItem_T", "show " + keys + "PelvisRotation_1/PelvisRotationItem_T_1");
            Assert.Contains("curValueTxt \"45 <color=#00cc00>C</color>\"\n  thresholdValueTxt \"37 <color=#00cc00>C</color> - 50 <color=#00cc00>C</color>\"", shown);
            Assert.Contains("curValueTxt \"22 <color=#00cc00>C</color>\"\n  thresholdValueTxt \"34 <color=#00cc00>C</color> - 46 <color=#00cc00>C</color>\"", shown);
            session.Close();
        }

        [Fact]
        public void TheGraphGradeLocksTheChartsAsWritten()
        {
            Session session = StartTests.StartProgram();
            Replay(session, Swing(1));

            // The Lite grade the start sets shows the kinematic sequence (type 1) only.
            Assert.Equal(GraphShowGrade.Lite, ClientConfig.graphShowGraph);
            Assert.False(SceneText.Find(List + "SimpleVec_item0000/background_vip").activeSelf);
            Assert.True(SceneText.Find(List + "SimpleVec_item0001/background_vip").activeSelf);
            // A locked chart's colour tiles are greyed.
            Assert.Equal(0.5f, Label(List + "SimpleVec_item0001/titleGrid/YValueTile_0/valueLabel").color.a);
            Assert.Equal(1f, Label(List + "SimpleVec_item0000/titleGrid/YValueTile_0/valueLabel").color.a);
            StartTests.Run(session, "click " + List + "SimpleVec_item0001", "wait 0.2");
            Assert.Equal(SimpleShowType.Verticel, GraphContext.Instance.CurrentSimpleShowType);

            // Without a grade every chart is locked.
            ClientConfig.graphShowGraph = GraphShowGrade.None;
            StartTests.Run(session, "click GraphUI/menu/threedChartToggle", "wait 0.3");
            Assert.True(SceneText.Find(List + "SimpleVec_item0000/background_vip").activeSelf);
            session.Close();
        }
    }
}
