/*
 * Wraps the training-data panel as a cached asset whose RectTransform is moved between parent
 * anchors. LoadAsset instantiates the panel from resources, links it back to this asset, attaches
 * it under the cached main UI structure's training anchor if that structure exists, and marks it
 * hidden. Show re-parents it under the MainUI window's right-panel training anchor, and Hide moves
 * it back under the cached structure's anchor. Both return early when already in the requested
 * state, and both need LoadAsset to have set _uiRectTrans first.
 */
using zalroVex.UI.Pad;
using Client.Utils;

namespace zalroVex
{
	public class TrainUIAsset:AssetObject
	{
		private TrainDataUI _trainDataUI;
		
		private TrainActionView _trainActionView;

		private UnityEngine.RectTransform _uiRectTrans;

		public TrainUIAsset()
		{
		}

		public TrainDataUI trainDataUI
		{
			get
			{
				return _trainDataUI;
			}
		}

		public override void LoadAsset ()
		{
			base.LoadAsset ();
			_trainDataUI = MonoSingleton<ResourceManager>.Instance.
				InstantiateGameObjectFromResource<TrainDataUI>(global::Client.Utils.RESOURCE_ENUM.IP_TRAINDATAUI);
			_trainDataUI.SetAssetObject(this);

			_uiRectTrans = _trainDataUI.GetComponent<UnityEngine.RectTransform>();

			AssetObject mainUIStruc = MonoSingleton<AssetsCacheMananager>.
				Instance.getAssetObject(ASSET_TYPE.Struc_MainUI);
			if(mainUIStruc!=null)
			{
				MainUIStruc structure = mainUIStruc as MainUIStruc;
				AssetCacheUtils.AddChildRecTransform(structure.mainstruc.
				                                     struc_RightUI.andchor_train,_uiRectTrans);

			}

			_trainActionView = _trainDataUI.actionView;

			// Starting in HIDE makes the first Show do the re-parent instead of returning early.
			state = ASSET_STATE.HIDE;
		}

		public override void Show ()
		{
			if(state == ASSET_STATE.SHOW)
				return;
			AssetObject mainUIStruc = MonoSingleton<AssetsCacheMananager>.
				Instance.getAssetObject(ASSET_TYPE.Struc_MainUI);
			MainUI mMain = Singleton<ApplicationUI>.
				Instance.getWindowObject<MainUI>(WINDOWOBJECT_TYPE.IP_MAINUI);
			if(mainUIStruc!=null)
			{
				MainUIStruc structure = mainUIStruc as MainUIStruc;
				// Show checks mainUIStruc for null but takes its target anchor from mMain, so the
				// MainUI window must already exist.
				AssetCacheUtils.AddChildRecTransform(mMain.rightUI.andchor_train,_uiRectTrans);
				
			}
			state = ASSET_STATE.SHOW;
		}

		public override void Hide ()
		{
			if(state == ASSET_STATE.HIDE)
				return;
			
			AssetObject mainUIStruc = MonoSingleton<AssetsCacheMananager>.
				Instance.getAssetObject(ASSET_TYPE.Struc_MainUI);
			if(mainUIStruc!=null)
			{
				MainUIStruc structure = mainUIStruc as MainUIStruc;
				AssetCacheUtils.AddChildRecTransform(structure.mainstruc.
				                                     struc_RightUI.andchor_train,_uiRectTrans);
				
			}
			state = ASSET_STATE.HIDE;
		}
	}
}
