/*
 * Tags a GameObject with a skeleton type and keeps the Image on that GameObject, which is fetched
 * on Start.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad
{
    public class SenserImageItem : MonoBehaviour {
        public SkeletonType skeletonType = (SkeletonType)(-1);
        public Image sprite;


    	// Use this for initialization
    	void Start () {
            sprite = Client.Utils.Common.GetComponet<Image>(gameObject);
    	}
    }
}
