using System.Collections.Generic;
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
    /// Issue 7's jobs from the player: a saved swing is replayed into the figure as the history list does, and
    /// the right-hand graph panel is driven with the player's commands.
    /// </summary>
    public class GraphJobTests : System.IDisposable
    {
        const string List = "GraphUI/simpleGraphController/verticelGraph/scrollGrid/";

        public void Dispose()
        {
            StartTests.EndProgram();
        }

        // Saves the swing as a recording is saved and plays it in figure 1 (or 2) as a history item does.
        static SwingClubData Replay(Session session, SwingClubData swing, bool second = false)
        {
            var states = new Dictionary<HitState, int>();
            for (int i = 0; i < swing.peakData.Count; i++)
            {
                if (swing.peakData[i] >= 0) states[(HitState)i] = swing.peakData[i];
            }
            HitConfigData config = Singleton<DataManager>.Instance.AsyncSaveSwingClubData(swing.hitData, states, swing.userInfo, "graph", "", "", "", "", null);
            session.RunFrames(3);
            PeopleMag people = MonoSingleton<PeopleMag>.Instance;
            if (second) people.SetPeople2(); else people.SetPeople1();
            people.HistoryPlay(config);
            session.RunFrames(60);
            return PeopleMag.CurrentPeolpe.CurrentSwingClubData;
        }

        // The swing of the player the program has chosen, played with the club of the given number.
        static SwingClubData Swing(int club)
        {
            SwingClubData swing = GraphSwing.Make();
            swing.userInfo = FileSave.Copy(Singleton<DataManager>.Instance.CurrentApplyUser);
            swing.userInfo.bagInfo.setCurrentClubByClubNum(club);
            return swing;
        }

        static bool OutOfRange(string item)
        {
            return !SceneText.Find(item + "/highlightImg").GetComponent<ALROVO.EOutLine>().isClear;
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
            session.Close();
        }

        [Fact]
        public void CompareShowsTheCurvesAndKeyDataOfTwoSwingsSideBySide()
        {
            Session session = StartTests.StartProgram();
            StartTests.Run(session, "click TopMenuUI/rect_Anchor1/compareToggle");
            SwingClubData first = Replay(session, Swing(1));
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
            // even), each against its club's range: the driver's and the 6 iron's.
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
