using System.Collections.Generic;
using Client.Utils;

namespace zalroVex
{
    /// <summary>
    /// Holds one cached UI asset per ASSET_TYPE, loaded on its first request and kept for the rest
    /// of the run. A type without an asset class gives null.
    /// </summary>
    public class AssetsCacheMananager : MonoSingleton<AssetsCacheMananager>
    {
        private Dictionary<ASSET_TYPE, AssetObject> assets = new Dictionary<ASSET_TYPE, AssetObject>();

        public AssetObject getAssetObject(ASSET_TYPE type)
        {
            AssetObject asset;
            if (!assets.TryGetValue(type, out asset))
            {
                asset = NewAssetObject(type);
                if (asset == null)
                {
                    return null;
                }
                asset.type = type;
                // Stored before loading, so an asset that asks for itself while loading gets it.
                assets[type] = asset;
                asset.LoadAsset();
            }
            return asset;
        }

        public T getAssetObject<T>(ASSET_TYPE type) where T : AssetObject
        {
            return getAssetObject(type) as T;
        }

        private static AssetObject NewAssetObject(ASSET_TYPE type)
        {
            switch (type)
            {
                case ASSET_TYPE.Struc_MainUI:
                    return new MainUIStruc();
                case ASSET_TYPE.SensorUI:
                    return new SensorStatusUIAsset();
                case ASSET_TYPE.ScreenUI:
                    return new ScreenUIAsset();
                case ASSET_TYPE.TrainUI:
                    return new TrainUIAsset();
                case ASSET_TYPE.SimpleGraph_VerticelGraph:
                    return new SimpleVerticalGraphAsset();
                case ASSET_TYPE.GraphCoordinate:
                    return new GraphCoordinateAsset();
            }
            return null;
        }
    }
}
