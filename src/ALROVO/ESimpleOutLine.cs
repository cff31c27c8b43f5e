/*
 * Mesh effect that draws a fixed-colour border around its Image rect, with one quad per enabled
 * side (bottom, top, left, right). Corner positions are measured from the pivot using the rect's
 * width and height, so the lines stay on the rect's edges whatever the pivot. Setting isClear
 * removes the graphic's own mesh first, which leaves only the outline visible. The colour always
 * comes from lineColor and is never looked up elsewhere.
 */
using UnityEngine.UI;
using UnityEngine;
namespace ALROVO
{
    public class ESimpleOutLine : BaseMeshEffect
    {
        /// <summary>
        /// When true, the Image's own quad is discarded, so only the border is drawn.
        /// </summary>
        public bool isClear = false;
        public Color lineColor = Color.gray;
        /// <summary>
        /// Strip thickness in local units; each strip is drawn inside the rect's edge.
        /// </summary>
        public int lineWidth = 2;
        public bool IsBottom = true;
        public bool IsTop = true;
        public bool IsLeft = true;
        public bool IsRight = true;

        /// <summary>
        /// Runs on every mesh rebuild of the graphic and appends the border quads to the vertices
        /// already in vh.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            if (isClear)
            {
                vh.Clear();
            }
            // An Image component on the same GameObject is required; its rect and pivot define the
            // border.
            float width = gameObject.GetComponent<Image>().rectTransform.rect.width;
            float height = gameObject.GetComponent<Image>().rectTransform.rect.height;
            Vector2 pivotPos = gameObject.GetComponent<Image>().rectTransform.pivot;

            // Example: width 200, height 50, pivot (0, 0) and lineWidth 2 give a bottom strip from
            // (0,0) to (200,2).
            if (IsBottom)
            {
                vh.AddUIVertexQuad(getQua(new Vector2(-width * pivotPos.x, -height * pivotPos.y),
                    new Vector2(-width * pivotPos.x, -height * pivotPos.y + lineWidth),
                    new Vector2(width - width * pivotPos.x, -height * pivotPos.y + lineWidth),
                    new Vector2(width - width * pivotPos.x, -height * pivotPos.y)));
            }
            // With the same example, the top strip covers y 48 to 50.
            if (IsTop)
            {
                vh.AddUIVertexQuad(getQua(new Vector2(-width * pivotPos.x, -height * pivotPos.y + height - lineWidth),
                    new Vector2(-width * pivotPos.x, -height * pivotPos.y + height),
                    new Vector2(width - width * pivotPos.x, -height * pivotPos.y + height),
                    new Vector2(width - width * pivotPos.x, -height * pivotPos.y - lineWidth + height)));
            }
            // The left and right strips span the full height, so they overlap the horizontal
            // strips in each corner.
            if (IsLeft)
            {
                vh.AddUIVertexQuad(getQua(new Vector2(-width * pivotPos.x, -height * pivotPos.y),
                    new Vector2(-width * pivotPos.x, -height * pivotPos.y + height),
                    new Vector2(-width * pivotPos.x + lineWidth, -height * pivotPos.y + height),
                    new Vector2(-width * pivotPos.x + lineWidth, -height * pivotPos.y)));
            }
            if (IsRight)
            {
                vh.AddUIVertexQuad(getQua(new Vector2(-width * pivotPos.x + width - lineWidth, -height * pivotPos.y),
                    new Vector2(-width * pivotPos.x + width - lineWidth, -height * pivotPos.y + height),
                    new Vector2(-width * pivotPos.x + width, -height * pivotPos.y + height),
                    new Vector2(-width * pivotPos.x + width, -height * pivotPos.y)));
            }
        }

        /// <summary>
        /// The four positions are used in the order given, so callers pass them going round the
        /// quad.
        /// </summary>
        private UIVertex[] getQua(Vector2 v1, Vector2 v2, Vector2 v3, Vector2 v4)
        {
            UIVertex[] quad = new UIVertex[4];
            quad[0] = new UIVertex() { position = v1, color = lineColor };
            quad[1] = new UIVertex() { position = v2, color = lineColor };
            quad[2] = new UIVertex() { position = v3, color = lineColor };
            quad[3] = new UIVertex() { position = v4, color =lineColor };
            return quad;
        }
    }
}
