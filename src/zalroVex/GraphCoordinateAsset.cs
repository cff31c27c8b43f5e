/*
 * Begins loading the curve graph by creating a Curve factory from GraphManager and polling it in a
 * coroutine started through Common.StartCoroutine. The coroutine waits 0.5 s, then checks
 * isLoadAllCoordinateOver three times. It waits another 0.5 s after each check that finds loading
 * unfinished, and it ends with state HIDE either way.
 */
using UnityEngine;
using System.Collections;

using zalroVex.Graph;
using Client.Utils;

namespace zalroVex
{
    public class GraphCoordinateAsset : AssetObject
    {

        public override void LoadAsset()
        {
            base.LoadAsset();

            Common.StartCoroutine(LoadGraphCoordinate());

        }

        private IEnumerator LoadGraphCoordinate() 
        {
            SwingCurveImageFactory _swingCurveImageFactory = GraphManager.Instance.CreateGraphFactory(GraphType.Curve);

            yield return new WaitForSeconds(0.5f);
            Debug.LogError("LoadGraphCoordinate 1 ");
            // A finished check sets HIDE but does not stop the coroutine, so it still makes the
            // remaining checks. The longest run is 2 s, four waits of 0.5 s.
            if (!_swingCurveImageFactory.isLoadAllCoordinateOver())
            {
                yield return new WaitForSeconds(0.5f);
            }
            else { state = ASSET_STATE.HIDE; }
            Debug.LogError("LoadGraphCoordinate 2 ");
            if (!_swingCurveImageFactory.isLoadAllCoordinateOver())
            {
                yield return new WaitForSeconds(0.5f);
            }
            else { state = ASSET_STATE.HIDE; }
            Debug.LogError("LoadGraphCoordinate 3 ");
            if (!_swingCurveImageFactory.isLoadAllCoordinateOver())
            {
                yield return new WaitForSeconds(0.5f);
            }
            else { state = ASSET_STATE.HIDE; }
            Debug.LogError("LoadGraphCoordinate 4 ");
            state = ASSET_STATE.HIDE;
        }



    }
}
