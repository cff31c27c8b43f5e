/*
 * Sets up a three-axis histogram frame by forwarding each call to one HisogramAxisLine per axis.
 * Placement, axis lengths, ticks and grid lines are set through separate calls, each choosing the
 * axis by HisogramAxisType; a type other than X, Y or Z does nothing.
 */
using UnityEngine;
using zalroVex.Graph;

namespace zalroVex.Graph
{
    public class HisogramCoordinate : MonoBehaviour
    {
        public HisogramAxisLine xAxisLine;
        public HisogramAxisLine yAxisLine;
        public HisogramAxisLine zAxisLine;

        public void init(Vector3 origin)
        {
            transform.position = origin;
        }

        public void SetAxisLineWidth(HisogramAxisType type, Vector3 origin, Vector3 end)
        {
            // Axis length is the straight-line distance between origin and end, whatever their
            // direction.
            float distance = Vector3.Distance(origin, end);
            if (type == HisogramAxisType.X)
            {
                xAxisLine.init(type, distance);
            }
            else if (type == HisogramAxisType.Y)
            {
                yAxisLine.init(type, distance);
            }
            else if (type == HisogramAxisType.Z)
            {
                zAxisLine.init(type, distance);
            }
        }

        public void CreateAxisMincePoint(HisogramAxisType type, Vector3 origin, Vector3 end, int count)
        {
            if (type == HisogramAxisType.X)
            {
                xAxisLine.ResfreshAxisMince(origin, end, count);
            }
            else if (type == HisogramAxisType.Y)
            {
                yAxisLine.ResfreshAxisMince(origin, end, count);
            }
            else if (type == HisogramAxisType.Z)
            {
                zAxisLine.ResfreshAxisMince(origin, end, count);
            }

        }

        /// <summary>
        /// Builds a 9 by 3 grid whose cell size is one ninth of the x span. Example: origin.x 0 and
        /// end x 90 give cells of 10, nine x-axis lines at 10 to 90 each scaled 30, and three
        /// z-axis lines at 10, 20 and 30 each scaled 90, so each set spans the other's extent.
        /// </summary>
        public void MakeGridLine(Vector3 origin, Vector3 XAxisEndPoint)
        {
            float gridPixels = (XAxisEndPoint.x - origin.x) / 9;


            xAxisLine.MakeAxisMinceLine(gridPixels, 3 * gridPixels, 9);

            zAxisLine.MakeAxisMinceLine(gridPixels, 9 * gridPixels, 3);
        }
    }
}
