/*
 * Layer numbers with matching single-bit masks (1 << layer), and a component that keeps its
 * GameObject alive across scene loads.
 */
using UnityEngine;

namespace Client.Utils
{
    public class LayerDefine
    {
        #region layer

        public const int GUI = 5;
        public const int BOX = 8;
        public const int PEOPLE2 = 9;
        public const int PEOPLE1 = 10;
        public const int PEOPLE1HAND = 16;
        public const int PEOPLE2HAND = 17;
        public const int GRAPH = 20;

        #endregion

        #region LayerMask

        /// <summary>
        /// Each mask has only its layer's bit set: MASK_BOX is 1 &lt;&lt; 8 = 256.
        /// </summary>
        public const int MASK_GUI = 1 << GUI;
        public const int MASK_BOX = 1 << BOX;
        public const int MASK_PEOPLE2 = 1 << PEOPLE2;
        public const int MASK_PEOPLE1 = 1 << PEOPLE1;
        public const int MASK_PEOPLE1HAND = 1 << PEOPLE1HAND;
        public const int MASKPEOPLE2HAND = 1 << PEOPLE2HAND;

        #endregion
    }

    public class DontDestroyer : MonoBehaviour
    {
        private void Awake()
        {
            // Unity applies DontDestroyOnLoad only to root objects, so this component must sit on
            // a root GameObject.
            DontDestroyOnLoad(transform.gameObject);
        }
    }
}
