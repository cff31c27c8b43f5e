/*
 * Positions the tick points and grid lines of one histogram axis by moving and hiding child
 * Transforms already set in the scene. The axis grows along its local negative y: init stretches
 * the line and moves the arrow to the tip, and the tick methods place children at negative y
 * offsets.
 */
using UnityEngine;
using zalroVex.Graph;

namespace zalroVex.Graph
{
    public class HisogramAxisLine : MonoBehaviour
    {
        public Transform lineTran;
        public Transform arrowTran;
        public HisogramAxisType axisType;
        public GameObject cloneMincePoint;
        public Transform[] points;
        public Transform[] minceLines;

        /// <summary>
        /// Example: width 5 scales the line to 5 along y and puts the arrow at (0, -5, 0).
        /// </summary>
        public void init(HisogramAxisType _type, float _width)
        {
            axisType = _type;
            lineTran.localScale = new Vector3(1, _width, 1);
            arrowTran.localPosition = new Vector3(0, -_width, 0);
        }

        public void ResfreshAxisMince(Vector3 origin, Vector3 point, int count)
        {
            MakeAxisMincePoint(axisType, origin, point, count);
        }

        /// <summary>
        /// Activates the first count entries of points and hides the rest; when count is larger
        /// than points.Length, the extra positions are ignored. Spacing is the component of (point
        /// - origin) / count that matches the axis type. Example on Y: origin (0,0,0), point
        /// (0,6,0) and count 3 put points at y -2, -4 and -6. An axis type other than X, Y or Z
        /// places active points at 0.
        /// </summary>
        public void MakeAxisMincePoint(HisogramAxisType _type, Vector3 origin, Vector3 point, int count)
        {
            if (points == null || points.Length < 0)
            {
                return;
            }
       
            Vector3 offset = (point - origin) / count;

            for (int i = 0; i < points.Length; i++)
            {
                Transform t = points[i];
                if (i < count)
                {
                    t.gameObject.SetActive(true);

                    float actualpoint = 0;

                    if (_type == HisogramAxisType.Y)
                    {
                        actualpoint = (offset * (i + 1)).y;
                    }
                    else if (_type == HisogramAxisType.X)
                    {
                        actualpoint = (offset * (i + 1)).x;
                    }
                    else if (_type == HisogramAxisType.Z )
                    {
                        actualpoint = (offset * (i + 1)).z;
                    }

                    if (i < points.Length && points[i] != null)
                    {
                        points[i].localPosition = new Vector3(0, -actualpoint, 0);
                    }
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Places the first count grid lines at (i + 1) * gridPixels down the local y axis,
        /// stretches each to scale along y, and hides the rest.
        /// </summary>
        public void MakeAxisMinceLine(float gridPixels, float scale, int count)
        {
            if (minceLines == null || minceLines.Length < 0)
            {
                return;
            }

            for (int i = 0; i < minceLines.Length; i++)
            {
                Transform t = minceLines[i];
                if (i < count)
                {
                    t.gameObject.SetActive(true);

                    float actualpoint = (i + 1) * gridPixels;

                    t.localPosition = new Vector3(0, -actualpoint, 0);

                    t.localScale = new Vector3(1, scale, 1);
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
        }
    }
}
