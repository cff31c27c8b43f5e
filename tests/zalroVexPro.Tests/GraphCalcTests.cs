using System.IO;
using System.Linq;
using Client.TableConversion;
using Client.Utils;
using UnityEngine;
using Xunit;
using zalroVex;
using zalroVex.Data;
using zalroVex.Graph;
using zalroVex.UI.Pad;

namespace zalroVexPro.Tests
{
    /// <summary>
    /// What the swing curves and bars are computed from: a graph's series cut from the swing's counters,
    /// the zoom, the P4/P7 window, the model-type lock and the 3D bar's bands. Config and tables as shipped.
    /// </summary>
    public class GraphCalcTests
    {
        public GraphCalcTests()
        {
            if (Base.It == null)
            {
                new GameObject("Base").AddComponent<Base>();
            }
            Directory.CreateDirectory(CommonVariable.PersistentTableDataPath);
            foreach (string table in new[] { "Graph", "GraphCurve" })
            {
                string copy = Path.Combine(CommonVariable.PersistentTableDataPath, table + ".txt");
                if (!File.Exists(copy))
                {
                    File.Copy(Path.Combine(Application.streamingAssetsPath, "table", table + ".txt"), copy);
                }
            }
        }

        static MT_Data_Graph Graph(int id)
        {
            return TableManager.Instance.TableGraph.GetElement(id);
        }

        [Fact]
        public void TheCurvesAreTheCountersFromTheSwingStartOnAndAZoomCutsThem()
        {
            SwingClubData swing = GraphSwing.Make();
            GraphCalcData calc = new GraphCalcData(Graph(1));
            calc.UpdateGraph(swing);

            // The plot starts at the last frame before the takeaway (peakData[1]) at which the club turned slower
            // than the start threshold, and ends with the swing.
            int start = calc.CurveRange[0], takeaway = swing.peakData[1];
            float threshold = Base.It.ConfigData.startAngleSpeedThreshold * Mathf.Deg2Rad;
            Assert.True(swing.hitData[start].skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude < threshold);
            Assert.All(swing.hitData.Skip(start + 1).Take(takeaway - start - 1), f => Assert.True(f.skeletonsData[(int)SkeletonType.Club].angleSpeed.magnitude >= threshold));
            Assert.Equal(swing.hitData.Count - 1, calc.CurveRange[1]);
            Assert.Equal(new[] { HandleType.HipAngleSpeed, HandleType.Spine3AngleSpeed, HandleType.LeadarmAngleSpeed, HandleType.ClubAngleSpeed }, calc.YRangeValuesDic.Keys.ToArray());
            float[] club = swing.dataStore.GetCounterStore(HitDataCounterType.ClubAngleSpeed);
            Assert.Equal(club.Skip(start), calc.YRangeValuesDic[HandleType.ClubAngleSpeed]);
            Assert.Equal(swing.hitData[start].time, calc.XRangeValue[0]);
            // The axis runs over every curve in steps of ten, from zero or below.
            float max = calc.YRangeValuesDic.Values.Max(v => v.Max()), min = calc.YRangeValuesDic.Values.Min(v => v.Min());
            Assert.InRange(calc.MaxYValue, max, max + 10 * Graph(1).YtitleCount);
            Assert.InRange(calc.MinYValue, min - 10, Mathf.Min(min, 0));
            Assert.Equal(0, (calc.MaxYValue - calc.MinYValue) % (10 * Graph(1).YtitleCount));

            // A zoom takes a span of the plotted frames, given as fractions of it.
            int count = calc.CurveRange[1] - start + 1;
            calc.CutOutData(0.25f, 0.5f);
            int from = start + (int)(0.25f * count), to = start + (int)(0.5f * count);
            Assert.Equal(new[] { from, to }, calc.CurveRange);
            Assert.Equal(club.Skip(from).Take(to - from), calc.YRangeValuesDic[HandleType.ClubAngleSpeed]);
            Assert.Equal(swing.hitData[from].time, calc.XRangeValue[0]);
            calc.Rest();
            Assert.Equal(start, calc.CurveRange[0]);
            Assert.Equal(club.Skip(start), calc.YRangeValuesDic[HandleType.ClubAngleSpeed]);
        }

        [Fact]
        public void AnUpperBodySwingHasNoPelvisMovesSoTheirGraphIsLocked()
        {
            SwingClubData swing = GraphSwing.Make();
            swing.modelType = EnumModelType.UpperBody;
            GraphCalcData pelvis = new GraphCalcData(Graph(10)), sequence = new GraphCalcData(Graph(1));
            pelvis.UpdateGraph(swing);
            sequence.UpdateGraph(swing);

            Assert.Empty(pelvis.YRangeValuesDic);
            Assert.Equal(4, sequence.YRangeValuesDic.Count);
            Assert.True(GraphCommon.filtGraphDataToSwingClubData(Graph(10), swing));
            Assert.False(GraphCommon.filtGraphDataToSwingClubData(Graph(1), swing));
            swing.modelType = EnumModelType.FullBody;
            Assert.False(GraphCommon.filtGraphDataToSwingClubData(Graph(10), swing));

            // A zoom passes over the curves that the swing's model type left out.
            swing.modelType = EnumModelType.KinematicSequence;
            GraphCalcData shoulders = new GraphCalcData(Graph(9));
            shoulders.UpdateGraph(swing);
            Assert.InRange(shoulders.YRangeValuesDic.Count, 1, Graph(9).GraphCurve.Count - 1);
            shoulders.CutOutData(0.25f, 0.5f);
            Assert.Equal(shoulders.YValuesDic.Count, shoulders.YRangeValuesDic.Count);
        }

        // The P4 (top) and P7 (impact) windows are 2 x range frames round the position, shifted back from the end.
        [Theory]
        [InlineData(CurveViewMode.P7, 20, 130, 170)]
        [InlineData(CurveViewMode.P7, 60, 80, 200)]
        [InlineData(CurveViewMode.P4, 130, 0, 200)]
        [InlineData(CurveViewMode.All, 20, 0, 200)]
        public void TheP4AndP7WindowsStayInsideTheSwing(CurveViewMode mode, int range, int start, int end)
        {
            Assert.Equal(new[] { start, end }, GraphUtils.GetCurveRange(range, mode, GraphSwing.Make()));
        }

        // A 3D bar of five pieces, one a tick of the axis from -100 to 100: the value's tick shows part of a piece.
        [Theory]
        [InlineData(-100f, 0, 0f)]
        [InlineData(60f, 3, 0.2f)]
        public void AHistogramBarShowsTheValuesBand(float value, int band, float part)
        {
            GameObject bar = Object.Instantiate(Resources.Load<GameObject>("Pad/3D/SwingGraph/HisogramCube"));
            HisogramCube cube = bar.GetComponent<HisogramCube>();
            cube.init(2, 0.5f, Vector3.zero, 0.1f, -100, 100, 4);

            cube.UpdateProgress(value);

            for (int i = 0; i < cube.box.Length; i++)
            {
                Assert.Equal(i <= band, cube.box[i].gameObject.activeSelf);
                Assert.Equal(i < band ? 0.5f : i == band ? 0.5f * part : cube.box[i].localScale.y, cube.box[i].localScale.y, 3);
            }
            Object.Destroy(bar);
        }
    }
}
