/*
 * Plain data holder that carries a rendered graph texture together with its swing id, shot state
 * and grid, graph and table kinds.
 */
namespace zalroVex.Graph
{
    using zalroVex.UI.Pad;
    using UnityEngine;

    public class ImageGraphBroadcastObject {
        public GraphShotType state;
        public string swingid;
        public GraphGridType gridType;
        public GraphType graphType;
        public TableType tableType;
        public Texture2D texture;

	    public ImageGraphBroadcastObject () 
        {
		
	    }

    }

}
