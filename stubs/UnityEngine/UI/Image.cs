// Stand-in for Unity's Image and RawImage (engine stand-in): the sprite or texture held, not drawn.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
        public Sprite sprite;

        [SerializeField]
        private Sprite m_OverrideSprite;

        /// <summary>The sprite shown: the override when one is set, else sprite.</summary>
        public Sprite overrideSprite
        {
            get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; }
            set { m_OverrideSprite = value; }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }
}
