/*
 * Loads the main UI structure by instantiating the struc_MainUI resource as a CacheMainUI. It then
 * marks the asset HIDE, so the UI is loaded but not yet shown.
 */
using UnityEngine;

using zalroVex.UI.Pad;
using Client.Utils;

namespace zalroVex
{
    public class MainUIStruc : AssetObject
    {
      
        public CacheMainUI mainstruc;

        public override void LoadAsset()
        {
            base.LoadAsset();
            mainstruc = ResourceManager.Instance.InstantiateGameObjectFromResource<CacheMainUI>(RESOURCE_ENUM.struc_MainUI);
            state = ASSET_STATE.HIDE;
        }


    }
}
