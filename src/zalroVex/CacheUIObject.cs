/*
 * Unity component that forwards Show and Hide to an AssetObject given through SetAssetObject, and
 * reports isShow from that object's state.
 */
using UnityEngine;

namespace zalroVex
{
    public abstract class CacheUIObject : MonoBehaviour
    {
        /// <summary>
        /// Must be set through SetAssetObject before Show, Hide or isShow is used, since each of
        /// them dereferences it.
        /// </summary>
        private AssetObject assetObject;

        public void SetAssetObject(AssetObject _assetObject) 
        { 
            assetObject = _assetObject;        
        }

        public void Show() 
        {
            assetObject.Show();
        }

        public void Hide() 
        {
            assetObject.Hide();
        }

        public bool isShow 
        {
           get { return assetObject.state == ASSET_STATE.SHOW; }
        }
    }
}
