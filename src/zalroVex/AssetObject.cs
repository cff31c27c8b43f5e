/*
 * Base asset record whose LoadAsset, Show and Hide only set state to LOADING, SHOW or HIDE. The
 * subclasses here override LoadAsset and call the base first.
 */
using UnityEngine;
using Client.Utils;

namespace zalroVex
{
    public class AssetObject
    {
        public ASSET_STATE state;
        public GameObject assetObject;
        public ASSET_TYPE type;
        public SHOW_EFFECT effect;

        public virtual void LoadAsset() 
        {
            state = ASSET_STATE.LOADING;
        }

        public virtual void Show() 
        {
            state = ASSET_STATE.SHOW;
        }

        public virtual void Hide() 
        {
            state = ASSET_STATE.HIDE;
        }
    }
}
