/*
 * Manages the sensor status panel with the same create-once, re-parent-to-toggle pattern.
 * LoadAsset instantiates the SenserController prefab and places its RectTransform under the sensor
 * anchor of the cached main UI structure. Show moves that transform to the sensor anchor of the
 * live main UI window, and Hide returns it to the structure's anchor. The state flag makes a
 * second Show or Hide in a row do nothing, and Show and Hide rely on LoadAsset having already
 * filled the fields.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.UI.Pad;

namespace zalroVex
{
    public class SensorStatusUIAsset:AssetObject
    {
        /// <summary>
        /// The field is public, so other code can read or replace the controller without going
        /// through the read-only property below.
        /// </summary>
        public SenserController _senserController;
        public SenserController senserController{ get{ return  _senserController;}}
        private RectTransform _senserUIRectTrans;

        public SensorStatusUIAsset():base()
        {
        }

        
        public override void LoadAsset()
        {
            base.LoadAsset ();
            _senserController = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<SenserController>(Client.Utils.RESOURCE_ENUM.IP_SENSORSTATUSUI);
            _senserController.SetAssetObject ( this );
            
            // Cached so later moves don't have to fetch the component again.
            _senserUIRectTrans = _senserController.GetComponent<RectTransform>();
            
            AssetObject asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject ( ASSET_TYPE.Struc_MainUI );
            if (asset != null)
            {
                
                MainUIStruc mainUIStruc = asset as MainUIStruc;
                AssetCacheUtils.AddChildRecTransform(mainUIStruc.mainstruc.struc_RightUI.anchor_sensor, _senserUIRectTrans);
                
            }
            // The panel starts as HIDE, matching its place under the cached structure, so the
            // first Show is not skipped.
            this.state = ASSET_STATE.HIDE;
        }
        public override void Show()
        {
            if ( this.state == ASSET_STATE.SHOW )
            {
                return;
            }
            
            AssetObject asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject ( ASSET_TYPE.Struc_MainUI );
            // The window supplies the visible sensor anchor; the check below tests only the cached
            // structure.
            MainUI mainUI = Singleton<ApplicationUI>.Instance.getWindowObject<MainUI>( WINDOWOBJECT_TYPE.IP_MAINUI);
            
            
            if ( asset != null ) {
                
                MainUIStruc mainUIStruc = asset as MainUIStruc;
                AssetCacheUtils.AddChildRecTransform(mainUI.rightUI.anchor_sensor, _senserUIRectTrans);
            }
            // Set to SHOW even if no cached structure was found and the panel stayed where it was.
            this.state = ASSET_STATE.SHOW;
        }
        
        public override void Hide()
        {
            if ( this.state == ASSET_STATE.HIDE )
            {
                return;
            }
            AssetObject asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject ( ASSET_TYPE.Struc_MainUI );
            
            if ( asset != null )
            {
                MainUIStruc mainUIStruc = asset as MainUIStruc;
                // Hiding is done by moving the panel back under the structure's sensor anchor, not
                // by deactivating it.
                AssetCacheUtils.AddChildRecTransform ( mainUIStruc.mainstruc.struc_RightUI.anchor_sensor, _senserUIRectTrans );
            }
            this.state = ASSET_STATE.HIDE;
        }


    }
}
