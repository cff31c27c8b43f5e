/*
 * Loads and instantiates prefabs and scenes in one of two modes chosen by
 * ClientConfig.dynamicLoad. With it on, assets come from .unity3d bundle files under persistent
 * paths, read into memory and opened with AssetBundle.LoadFromMemoryAsync. Bundles are cached
 * either in initializeList, registered up front and kept until Destroy, or in resourceList, loaded
 * on demand and dropped by Clear. loadingAssetBundle tracks files still opening. With the flag
 * off, the same names go to Resources.Load. The coroutine methods return results through a
 * CoroutineParam, and the instantiate methods move each new object to (-5000, -5000, -5000).
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Client.Utils {
    /// <summary>
    /// 使用IEnumerator返回值，需要回传信息时，就把值赋到这里面，然后取这个值
    /// </summary>
    public class CoroutineParam {
        /// <summary>
        /// Written by the loading coroutines on success only. After a failed load it keeps whatever
        /// it held before (null for a fresh instance), so callers check it after yielding.
        /// </summary>
        public object param;
    }

    public class ResourceManager : MonoSingleton<ResourceManager> {
        //Level加载场景用
        private AssetBundle sceneAssetBundle;
        
        //初始化时将所有的资源打入内存，以便使用协同加载
        private Dictionary<string, AssetBundle> initializeList = new Dictionary<string, AssetBundle>();
        private Dictionary<string, AssetBundle> fullAtlasFontsList = new Dictionary<string, AssetBundle>();
        //其他资源根据现用现加载的原则，使用完毕后进行卸载
        private Dictionary<string, AssetBundle> resourceList = new Dictionary<string, AssetBundle>();
        //正在加载的资源列表
        private List<string> loadingAssetBundle = new List<string>();

        /// <summary>
        /// When no instance is cached yet, reading Instance finds or creates the component, and a
        /// DontDestroyer is then added to its GameObject. Once one is cached, this just returns
        /// Instance.
        /// </summary>
        public static ResourceManager GetInstance() {
            if ( _instance == null ) {
                Common.AddComponent<DontDestroyer>( Instance.gameObject );
            }
            return Instance;
        }

        /// <summary>
        /// 最终退出时清楚所有资源
        /// </summary>
        public void Destroy() {
            // Clear runs first, releasing the on-demand and font/atlas bundles before the
            // preloaded ones. Unload(true) also destroys objects already loaded from each bundle.
            Clear();
            foreach ( var iter in initializeList ) {
                iter.Value.Unload( true );
            }
            initializeList.Clear();
            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 清楚加载过的所有资源
        /// </summary>
        public void Clear() {
            // Only the on-demand and font/atlas lists are dropped. initializeList survives, so
            // preloaded bundles keep serving LoadResource after a Clear.
            foreach ( var iter in resourceList ) {
                iter.Value.Unload( true );
            }
            resourceList.Clear();

            foreach ( var iter in fullAtlasFontsList ) {
                iter.Value.Unload( true );
            }
            fullAtlasFontsList.Clear();

            Resources.UnloadUnusedAssets();
        }

        /// <summary>
        /// 添加初始化时需要加载的资源
        /// </summary>
        public void AddInitializeResource( string file, AssetBundle obj ) {
            // Keyed by the full bundle file path. The key has to equal PersistentResourcePath +
            // name + ".unity3d" for LoadResource to find it. A duplicate is logged and the new
            // bundle ignored, keeping the first.
            if ( initializeList.ContainsKey( file ) ) {
                LogManager.GetInstance().error( "resource is exist : {0}", file );
                return;
            }

            initializeList.Add( file, obj );
        }

        /// <summary>
        /// 加载新场景时，清除上一个场景的相关资源
        /// </summary>
        public IEnumerator LoadSceneResource( string resourceName ) {
            // Dynamic mode unloads the previous scene bundle before opening the next one, so at
            // most one scene bundle is held at a time.
            if ( ClientConfig.dynamicLoad ) {
                if ( sceneAssetBundle != null ) {
                    sceneAssetBundle.Unload( true );
                }

                byte[] buffer = FileHelper.GetNormalBuffer( string.Format( "{0}{1}.unity3d", CommonVariable.PersistentSceneDatapath, resourceName ) );
                AssetBundleCreateRequest assetRequest = AssetBundle.LoadFromMemoryAsync( buffer );
                yield return assetRequest;
                sceneAssetBundle = assetRequest.assetBundle;
                // The scene bundle has to be open before LoadLevelAsync, which then finds the
                // scene by name.
                yield return Application.LoadLevelAsync( resourceName );

            } else {
                // Non-dynamic mode loads the scene by name after waiting for the end of the frame,
                // without any bundle.
                yield return new WaitForEndOfFrame();
                yield return Application.LoadLevelAsync( resourceName );

            }
        }

        /// <summary>
        /// 加载资源，包括已经加载过的资源
        /// </summary>
        public Coroutine LoadResource( RESOURCE_ENUM resourceId, CoroutineParam param ) {
            // An id with no mapping gives String.Empty, and that empty name is what gets loaded.
            return Common.StartCoroutine(LoadResource_impl( ResourceDefine.GetResourceName(resourceId), param));
        }
        public Coroutine LoadResource( string resourceName, CoroutineParam param ) {
            return Common.StartCoroutine(LoadResource_impl(resourceName, param));
        }
        public Coroutine LoadResource( string resourceName, CoroutineParam param, MonoBehaviour monoBehaviour ) {
            return Common.StartCoroutine(LoadResource_impl( resourceName, param ), monoBehaviour);
        }
        private IEnumerator LoadResource_impl( string resourceName, CoroutineParam param ) {
            if ( ClientConfig.dynamicLoad ) {
                string file = string.Format( "{0}{1}.unity3d", CommonVariable.PersistentResourcePath, resourceName );
                // Cache lookup order is preloaded bundles first, then on-demand bundles. Either
                // hit sets the main asset without reading the file.
                if ( initializeList.ContainsKey( file ) ) {
                    param.param = initializeList[file].mainAsset;
                    yield break;
                }
                if ( resourceList.ContainsKey( file ) ) {
                    param.param = resourceList[file].mainAsset;
                    yield break;
                }
                // If another coroutine is still opening the same file, this waits 0.2 s and
                // restarts through the public LoadResource. The retry finds the bundle in
                // resourceList if that load has finished, or waits again.
                if ( loadingAssetBundle.Contains( file ) ) {
                    LogManager.GetInstance().warning( "此资源正在加载...  {0}", resourceName );
                    yield return new WaitForSeconds( 0.2f );
                    yield return LoadResource( resourceName, param );
                    yield break;
                }

                byte[] buffer = FileHelper.GetNormalBuffer( string.Format( "{0}{1}.unity3d", CommonVariable.PersistentResourcePath, resourceName ) );
                AssetBundleCreateRequest assetRequest = AssetBundle.LoadFromMemoryAsync( buffer );
                // Recorded before yielding, so concurrent requests for the same file take the
                // wait-and-retry path instead of opening it a second time.
                loadingAssetBundle.Add( file );
                yield return StartCoroutine( FinishBundleLoad_impl( file, assetRequest ) );
                // FinishBundleLoad_impl adds to resourceList only on success, so a failed load
                // ends here with param.param untouched.
                if ( !resourceList.ContainsKey( file ) ) {
                    yield break;
                }
                param.param = resourceList[file].mainAsset;
            } else {
                // The non-dynamic path is synchronous and completes in the coroutine's first step.
                param.param = LoadResource( resourceName );
            }
        }
        private IEnumerator FinishBundleLoad_impl( string file, AssetBundleCreateRequest assetRequest ) {
            yield return assetRequest;
            // Removed whether or not the bundle opened. After a failure, waiting callers stop
            // looping and try the load themselves on their next retry.
            loadingAssetBundle.Remove( file );
            if ( assetRequest.assetBundle == null ) {
                LogManager.GetInstance().error( "Resource not found." + file );
                yield break;
            }
            resourceList.Add( file, assetRequest.assetBundle );
        }

        /// <summary>
        /// 返回带有资源的GameObject
        /// 完成时自动加入到场景中，因此需要将此GameObject通过调整位置移动到屏幕之外
        /// </summary>
        public Coroutine InstantiateGameObjectFromResource( RESOURCE_ENUM resourceId, CoroutineParam param ) {
            return Common.StartCoroutine(InstantiateGameObjectFromResource_impl(ResourceDefine.GetResourceName(resourceId), param));
        }
        public Coroutine InstantiateGameObjectFromResource( string resourceName, CoroutineParam param ) {
            return Common.StartCoroutine(InstantiateGameObjectFromResource_impl(resourceName, param));
        }
        public Coroutine InstantiateGameObjectFromResource( string resourceName, CoroutineParam param, MonoBehaviour monoBehaviour ) {
            return Common.StartCoroutine(InstantiateGameObjectFromResource_impl( resourceName, param ), monoBehaviour);
        }
        private IEnumerator InstantiateGameObjectFromResource_impl( string resourceName, CoroutineParam param ) {
            if ( ClientConfig.dynamicLoad ) {
                CoroutineParam resParam = new CoroutineParam();
                // Uses the cached, bundle-aware coroutine load, so a second request for the same
                // prefab clones the already loaded main asset.
                yield return LoadResource( resourceName, resParam );
                
                if ( resParam.param != null ) {
                    GameObject gameObject = Instantiate( (UnityEngine.Object)resParam.param ) as GameObject;
                    gameObject.transform.position = new Vector3( -5000, -5000, -5000 );
                    param.param = gameObject;
                }
            } else {
                // Without dynamic loading, the synchronous Resources path is used; both branches
                // then park the object at the same far-off position.
                GameObject gameObject = InstantiateGameObjectFromResource( resourceName );
                if ( gameObject != null ) {
                    gameObject.transform.position = new Vector3( -5000, -5000, -5000 );
                    param.param = gameObject;
                }
            }
        }

        /// <summary>
        /// 载入资源，本方法不允许由ClientApp直接调用
        /// </summary>
        private UnityEngine.Object LoadResource( string resourceName ) {
            // Synchronous loading in dynamic mode only serves bundles in initializeList.
            // resourceList is not checked, so anything not preloaded logs an error and returns
            // null.
            if ( ClientConfig.dynamicLoad ) {
                string file = string.Format( "{0}{1}.unity3d", CommonVariable.PersistentResourcePath, resourceName );
                if ( initializeList.ContainsKey( file ) ) {
                    return initializeList[file].mainAsset;
                }
                LogManager.GetInstance().error( "当前资源不支持此种加载模式 : {0}", file );
                return null;
            }
            // resourceName is relative to a Resources folder, with no extension.
            UnityEngine.Object prefab = Resources.Load( resourceName );
            if ( prefab == null ) {
                LogManager.GetInstance().error( "Resource not found." + resourceName );
                return null;
            }
            return prefab;
        }
        private UnityEngine.Object LoadResource( RESOURCE_ENUM resourceId ) {
            return LoadResource( ResourceDefine.GetResourceName(resourceId) );
        }

        /// <summary>
        /// 实例化GameObject
        /// </summary>
        public GameObject InstantiateGameObjectFromResource( string resourceName ) {
            UnityEngine.Object prefab = LoadResource( resourceName );
            // A failed load gives null here instead of passing null to Instantiate.
            GameObject gameObject = ( prefab == null ) ? null : Instantiate( prefab ) as GameObject;
            return gameObject;
        }
        public GameObject InstantiateGameObjectFromResource( RESOURCE_ENUM resourceId ) {
            return InstantiateGameObjectFromResource( ResourceDefine.GetResourceName( resourceId ) );
        }
        public T InstantiateGameObjectFromResource<T>( string resourceName ) where T : Component {
            GameObject gameObject = InstantiateGameObjectFromResource( resourceName );
            // Null if the load failed or if the new object has no component of type T.
            return ( gameObject == null ) ? null : gameObject.GetComponent<T>();
        }
        public T InstantiateGameObjectFromResource<T>( RESOURCE_ENUM resourceId ) where T : Component {
            return this.InstantiateGameObjectFromResource<T>( ResourceDefine.GetResourceName( resourceId ) );
        }
        public Sprite[] LoadAllSpriteFromFolder( RESOURCE_ENUM resourceId ) {
            // Always loads from Resources by the mapped path, whatever dynamicLoad is set to.
            return Resources.LoadAll<Sprite>(ResourceDefine.GetResourceName( resourceId ));
        }

        /// <summary>
        /// 清除所有内存
        /// </summary>
        public void dealloc() {
            // Frees unreferenced assets first, then runs a full managed garbage collection.
            Resources.UnloadUnusedAssets();
            System.GC.Collect();
        }

    }
}
