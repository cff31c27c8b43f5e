/*
 * Builds a vertical scroll graph once at load time. It instantiates the graph and places it under
 * the simple-graph anchor of the cached main UI structure. It then fills the graph with the
 * current graph type and the swing club data. No Show or Hide override appears here, so visibility
 * handling comes from AssetObject.
 */
using UnityEngine;
using Client.Utils;
using UnityEngine.UI;
using zalroVex.UI.Pad;
using zalroVex.Data;

namespace zalroVex
{
    public class SimpleVerticalGraphAsset:AssetObject
    {

        public SimpleVerticalGraphAsset() :base()
        {
        }

        public override void LoadAsset()
        {
            base.LoadAsset ();
            ScrollGraphController scrollGraph = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<ScrollGraphController>(Client.Utils.RESOURCE_ENUM.SimpleGraph_VerticelGraph);
            AssetObject asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject ( ASSET_TYPE.Struc_MainUI );
            if ( asset != null ) {
                MainUIStruc mainUIStruc = asset as MainUIStruc;
                
                AssetCacheUtils.AddChildRecTransform ( mainUIStruc.mainstruc.struc_SimpleGraphUI.anchor_verticelGraph, scrollGraph.GetComponent<RectTransform>() );
                GraphType type = MonoSingleton<GraphContext>.Instance.CurrentGraphType;
                SwingClubData swingClubData = testUICache.swingClubData;
                // A graph that is not yet initialised is destroyed and then set up as a SimpleVec
                // grid. An initialised graph is cleared and given the new data instead.
                if ( !scrollGraph.isInit )
                {
                    scrollGraph.Destroy();
                    scrollGraph.init( GraphGridType.SimpleVec, type, swingClubData );
                } else {
                    scrollGraph.Clear();
                    scrollGraph.updateData(swingClubData);
                }
                // Runs after either branch, so new and reused graphs both get progress 100.
                scrollGraph.UpdateProgress ( 100 );
            }
            // Set to HIDE even when the structure was missing and no graph was filled.
            this.state = ASSET_STATE.HIDE;
        }

    }
}
