/*
 * Static helpers that build graph geometry with Vectrosity lines and choose which slice of a
 * swing's samples to plot. The drawing helpers create line objects, parent them under a given
 * Transform and draw them in 3D at once, so callers own what they get back. The range helpers
 * return two-element arrays of sample indices computed from SwingClubData.hitData and its peakData
 * indices.
 */
using UnityEngine;
using zalroVex.Data;
using Vectrosity;
using System;
using zalroVex.Utls;
using Client.Utils;
using System.Collections.Generic;
using zalroVex.UI.Pad;

namespace zalroVex.Graph
{
    public class GraphUtils
    {
        public static ProceduralTriangle MakePlane(string name, float angle, float angleToTargetLine, float length, Material material)
        {
            return null;
        }

        /// <summary>
        /// Creates a new GameObject under parents and attaches a ProceduralQuadrilateral with the
        /// given corners and material; the caller receives the component.
        /// </summary>
        public static ProceduralQuadrilateral MakeYAxisPlane(string name, Transform parents, Vector3[] vertices, Material material)
        {
            GameObject go = new GameObject(name);
            go.transform.parent = parents;
            ProceduralQuadrilateral line = go.AddComponent<ProceduralQuadrilateral>();
            line.vertices = vertices;
            line.material = material;
            return line;
        }

        public static VectorLine MakePlaneBottomLine(string name, Material material, Vector3 point)
        {
            return null;
        }

        /// <summary>
        /// Builds a two-point line from point to origin, parents its object under parent, applies
        /// the end cap named arrowName and draws it in 3D.
        /// </summary>
        public static VectorLine MakeAxisLine(string name, string arrowName, Vector3 origin, Vector3 point, Material material, float size, Transform parent)
        {
            Vector3[] lineArray = new Vector3[2] { point, origin };
            VectorLine line = new VectorLine(name, lineArray, material, size, LineType.Continuous);
            line.vectorObject.transform.parent = parent;
            line.endCap = arrowName;
            line.Draw3D();
            return line;
        }

        public static VectorLine MakePlaneSideLine(string name, Material material, Vector3 point1, Vector3 point2)
        {
            return null;
        }

        public static VectorLine MakeHorizontalAngleMarker(string name, Material material, float angle, Vector3 point)
        {
            return null;
        }

        public static VectorLine MakeVerticalAngleMarker(string name, Material material, float angle, Vector3 point1, Vector3 point2)
        {
            return null;
        }

        public static VectorLine MakeRadiusLine(string name, Material material, int count, Vector3 from, Vector3 to, float angle, float radius, float yOffset, LineType type)
        {
            return null;
        }

        /// <summary>
        /// Maps a curve index to a fixed palette colour for indices 0 to 12; any other index,
        /// including a negative one, returns Color.clear.
        /// </summary>
        public static Color GetCurveColor(int index)
        {
            Color color = Color.clear;

            if (index == 0)
            {
                color = Utils.HexToColor(0xEA382FFF);
            }
            else if (index == 1)
            {
                color = Utils.HexToColor(0x579C47FF);
            }
            else if (index == 2)
            {
                color = Utils.HexToColor(0x00AEDBFF);
            }
            else if (index == 3)
            {
                color = Utils.HexToColor(0xEEC900FF);
            }
            else if (index == 4)
            {
                color = Utils.HexToColor(0x9D09DBFF);
            }
            else if (index == 5)
            {
                color = Utils.HexToColor(0xFF6700FF);
            }
            else if (index == 6)
            {
                color = Utils.HexToColor(0x7FD87EFF);
            }
            else if (index == 7)
            {
                color = Utils.HexToColor(0xCD9B1DFF);
            }
            else if (index == 8)
            {
                color = Utils.HexToColor(0xF79AC9FF);
            }
            else if (index == 9)
            {
                color = Utils.HexToColor(0xFF15FDFF);
            }
            else if (index == 10)
            {
                color = Utils.HexToColor(0x5F7A35FF);
            }
            else if (index == 11)
            {
                color = Utils.HexToColor(0xD17C45FF);
            }
            else if (index == 12)
            {
                color = Utils.HexToColor(0x0484A3FF);
            }
            return color;
        }


        /// <summary>
        /// Picks a window of hitData indices for a view mode. P4 centres on the ClubHeightMax peak
        /// and P7 on the ClubVertical peak, each looked up in peakData by the enum's integer value;
        /// other modes return [0, Count]. The window ends at peak + range, capped at hitData.Count,
        /// and starts 2 * range earlier, floored at 0. Example: range 10, peak 50 and Count 55 give
        /// an end of 60 capped to 55 and a start of 35, so the window shifts left.
        /// </summary>
        public static int[] GetCurveRange(int range, CurveViewMode _mode, SwingClubData _swingClubData)
        {
            List<int> _peakData = _swingClubData.peakData;
            HitState _hitState = HitState.Null;
            if (_mode == CurveViewMode.P4)
            {
                _hitState = HitState.ClubHeightMax;
            }
            else if (_mode == CurveViewMode.P7)
            {
                _hitState = HitState.ClubVertical;
            }
            else
            {
                _hitState = HitState.Null;
            }


            if (_hitState != HitState.Null)
            {
                int hitState = _peakData[(int)_hitState];

                int end = hitState + range;

                if (end >= _swingClubData.hitData.Count)
                {
                    end = _swingClubData.hitData.Count;
                }

                int start = end - range * 2;

                if (start < 0)
                {
                    start = 0;
                }
                return new int[2] { start, end };
            }
            else
            {
                return new int[2] { 0, _swingClubData.hitData.Count };
            }
        }  

        /// <summary>
        /// Returns the full sample span as inclusive indices [0, Count - 1], unlike the other
        /// overload, whose end is Count. Empty hitData gives [0, -1].
        /// </summary>
        public static int[] GetCurveRange(SwingClubData _swingClubData)
        {
            int[] range = new int[2];

            range[0] = 0;
            range[1] = _swingClubData.hitData.Count - 1;
           
            return range;
        }
        
        /// <summary>
        /// 以给定的有向线段分为N等分,并画出细小线段(y轴线段)
        /// </summary>
        public static VectorLine[] MakeAxisMincePoint(Transform parent, float AxisLineSize, bool isYAxis,
                        string name, Material material, Vector3 origin, Vector3 point, int count, Vector3 Direction)
        {
            // Splits origin to point into count equal steps and draws one short tick at the end of
            // each step, so the last tick sits on point and none sits on origin. Example: origin
            // (0,0,0), point (1,0,0) and count 4 give ticks at x 0.25, 0.5, 0.75 and 1. Each tick
            // runs 0.05 units along Direction; a count of 0 returns an empty array.
            VectorLine[] array = new VectorLine[count];

            Vector3 offset = (point - origin) / count;

            Vector3[] a = new Vector3[count]; 
            for (int i = 0; i < count; i++)
            {
                Vector3 actualpoint = origin + offset * (i + 1);
                a[i] = actualpoint;
         
                Vector3 actualpoint2 = actualpoint + Direction * 0.05f;
           
                Vector3[] lineArray = new Vector3[2] { actualpoint2, actualpoint  };

                // Each tick is named with name plus its index, so the objects under parent have
                // distinct names.
                VectorLine line = new VectorLine(name + i, lineArray, material, AxisLineSize, LineType.Continuous, Joins.Weld);
                line.vectorObject.transform.parent = parent;
                line.Draw3D();
                array[i] = line;
            }
            
            return array;
        }

        /// <summary>
        /// 以给定的有向线段分为N等分,并画出细小线段(y轴线段)
        /// </summary>
        public static VectorLine[] MakeAxisMinceLine(Transform parent, float AxisLineSize, bool isYAxis,
            string name, Material material, Vector3 origin, Vector3 point, int count, float lenght)
        {
            // Uses the same spacing as MakeAxisMincePoint, but each tick is lenght long and its
            // direction follows isYAxis: ticks on a Y axis extend along +x, all others along +y.
            VectorLine[] array = new VectorLine[count];
           
            Vector3 offset = (point - origin) / count;

            for (int i = 0; i < count; i++)
            {
                Vector3 actualpoint = origin + offset * (i + 1);

                Vector3 actualpoint2 = Vector3.zero;

                if (isYAxis)
                {
                    actualpoint2 = actualpoint + new Vector3(lenght, 0, 0);
                }
                else 
                {
                    actualpoint2 = actualpoint + new Vector3(0, lenght, 0);
                }
              
                Vector3[] lineArray = new Vector3[2] { actualpoint2, actualpoint  };

                VectorLine line = new VectorLine(name + i, lineArray, material, AxisLineSize, LineType.Continuous);
                line.vectorObject.transform.parent = parent;
                line.Draw3D();
                array[i] = line;
            }

            return array;
        }

        /// <summary>
        /// Finds where the swing starts for plotting. Returns null for null swing data or fewer
        /// than two samples. Starting just before the peakData[1] index, it walks backwards and
        /// takes the first sample whose skeletonsData[21] angular speed magnitude is below the
        /// configured start threshold, converted from degrees to radians. If no sample qualifies,
        /// start stays 0; the end is always the last sample index.
        /// </summary>
        public static int[] CutGraphByClubAngleSpeed(SwingClubData _swingClubData)
        {
            if (_swingClubData == null || _swingClubData.hitData.Count < 2)
            {
                return null;
            }

            int start = 0;

            int end = _swingClubData.hitData.Count - 1;

            //获取挥杆顶点索引
            int clubTopIndex = _swingClubData.peakData[1]; ;

            for (int i = clubTopIndex - 1; i >= 0; i--)
            {
                if (_swingClubData.hitData[i].skeletonsData[21].angleSpeed.magnitude < Base.It.ConfigData.startAngleSpeedThreshold * Mathf.Deg2Rad)
                {
                    start = i;
                    break;
                }
            }

            return new int[2] { start, end };
        }
  
    }
}
