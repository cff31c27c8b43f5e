/*
 * Recycles GameObjects from one source chosen by the constructor: a resource id, a resource path
 * or a prefab to clone. getPrefab hands out the oldest returned object after reactivating it, and
 * it instantiates a new one only when the pool is empty. returnResource and returnAllChild
 * deactivate objects and queue them at the back for reuse.
 */
using UnityEngine;
using Client.Utils;
using System.Collections.Generic;

namespace zalroVex.Data
{
    /// <summary>
    /// 资源管理总类
    /// </summary>
    public class ResourcePool
    {
        private string resourcePath;
        private RESOURCE_ENUM resourceId;
        private GameObject gameObjectPrefab;
        private LinkedList<GameObject> list = new LinkedList<GameObject>();

        /// <summary>
        /// 初始化类型
        /// </summary>
        private InitType initType = InitType.pathStr;
        /// <summary>
        /// Selects which of the three sources getPrefab instantiates from; each constructor sets
        /// initType together with the one source field it uses.
        /// </summary>
        private enum InitType
        {
            ResourceID, pathStr, gameObject
        }

        public ResourcePool(string dir)
        {
            this.resourcePath = dir;
            initType = InitType.pathStr;
        }

        public ResourcePool(GameObject prefab)
        {
            gameObjectPrefab = prefab;
            initType = InitType.gameObject;
        }

        public ResourcePool(RESOURCE_ENUM resourceId)
        {
            this.resourceId = resourceId;
            initType = InitType.ResourceID;
        }

        public GameObject getPrefab
        {
            get
            {
                GameObject prefab13 = null;
                if (list.Count > 0)
                {
                    prefab13 = list.First.Value;
                    prefab13.gameObject.SetActive(true);
                    list.RemoveFirst();
                }
                else
                {
                    // If instantiation throws, the error is logged and null is returned, so
                    // callers receive null instead of an exception.
                    try
                    {
                        if (initType == InitType.ResourceID)
                            prefab13 = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(resourceId);
                        else if (initType == InitType.pathStr)
                            prefab13 = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource(resourcePath);
                        else if (initType == InitType.gameObject)
                            prefab13 = GameObject.Instantiate(this.gameObjectPrefab);
                    }
                    catch (System.Exception e)
                    {
                        Debug.Log(": Path Error:" + e.ToString());
                    }
                }
                return prefab13;
            }
        }

        public void returnResource(GameObject _temp)
        {
            // Only an existing object that is active in the hierarchy is pooled, so returning the
            // same object twice adds it once, because the first return deactivates it. An object
            // under an inactive parent is not pooled either.
            if (_temp && _temp.activeInHierarchy)
            {
                _temp.gameObject.SetActive(false);
                list.AddLast(_temp);
            }
        }

        public void returnAllChild(Transform parent)
        {
            if (parent == null)
                return;
            if (parent.childCount == 0)
                return;
            // Deactivating a child does not detach it from the parent, so iterating the parent's
            // transforms while returning them still visits every child.
            foreach (Transform item in parent)
            {
                returnResource(item.gameObject);
            }
        }

    }
}
