/*
 * Creates a screen-data panel once and moves it between two parents. LoadAsset instantiates the
 * panel and places its RectTransform under the screen anchor of the cached main UI structure. Show
 * moves it to the screen anchor of the live main UI window, and Hide moves it back. A SHOW/HIDE
 * state flag turns repeated Show or Hide calls into no-ops, so LoadAsset must run first to fill
 * the fields and set the starting HIDE state.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;
using zalroVex.UI.Pad;

namespace zalroVex
{
    public class ScreenUIAsset:AssetObject
    {
        private ScreenDataUI _screenDataUI;
        public ScreenDataUI screenDataUI{ get{ return  _screenDataUI;}}
        private RectTransform _uiRectTrans;

        public ScreenUIAsset():base()
        {
        }
        
        public override void LoadAsset()
        {
            base.LoadAsset ();
            _screenDataUI = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<ScreenDataUI>(Client.Utils.RESOURCE_ENUM.IP_SCREENDATAUI);
            // Gives the panel this asset as its owner.
            _screenDataUI.SetAssetObject ( this );
            
            // Kept so Show and Hide can re-parent the panel without looking the component up
            // again.
            _uiRectTrans = _screenDataUI.GetComponent<RectTransform>();
            
            AssetObject asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject ( ASSET_TYPE.Struc_MainUI );
            if (asset != null){
                
                MainUIStruc mainUIStruc = asset as MainUIStruc;
                AssetCacheUtils.AddChildRecTransform(mainUIStruc.mainstruc.struc_RightUI.andchor_screen, _uiRectTrans);
                
            }
            // The panel starts as HIDE while it sits under the cached structure, so the first Show
            // passes its state guard.
            this.state = ASSET_STATE.HIDE;
        }
        public override void Show()
        {
            if ( this.state == ASSET_STATE.SHOW ) {
                return;
            }
            
            AssetObject asset = MonoSingleton<AssetsCacheMananager>.Instance.getAssetObject ( ASSET_TYPE.Struc_MainUI );
            // The target anchor comes from the live window, but whether re-parenting happens
            // depends only on the cached structure being found.
            MainUI mainUI = Singleton<ApplicationUI>.Instance.getWindowObject<MainUI>(  WINDOWOBJECT_TYPE.IP_MAINUI);
            
            
            if ( asset != null ) {
                
                MainUIStruc mainUIStruc = asset as MainUIStruc;
                AssetCacheUtils.AddChildRecTransform(mainUI.rightUI.andchor_screen, _uiRectTrans);
            }
            // State becomes SHOW even when the cached structure was missing and the panel did not
            // move.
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
                // Moving the panel back under the cached structure's anchor takes it out of the
                // live window.
                AssetCacheUtils.AddChildRecTransform ( mainUIStruc.mainstruc.struc_RightUI.andchor_screen, _uiRectTrans );
            }
            this.state = ASSET_STATE.HIDE;
        }

    }
}
