/*
 * Mesh effect that draws straight border lines along the edges of this object's Image rect, one
 * coloured quad per enabled side. When isClear is set, the graphic's own geometry is removed
 * first, so only the lines remain. Corners come from the rect's width, height and pivot, which
 * puts them in the rect's local space. In play mode with useColorFromExcel on, the line colour is
 * replaced by the colour that SkinManager returns for strExcel.
 */
using UnityEngine.UI;
using UnityEngine;
using Client.Skin;

namespace ALROVO
{
    public class EOutLine : BaseMeshEffect
    {
        public Color lineColor = Color.gray;
        /// <summary>
        /// Thickness of each line, in the rect's local units.
        /// </summary>
        public int lineWidth = 2;
        public bool IsBottom = true;
        public bool IsTop = true;
        public bool IsLeft = true;
        public bool IsRight = true;
        
        /// <summary>
        /// Only has an effect in play mode; see getQua.
        /// </summary>
        public bool useColorFromExcel = false;
        public string strExcel;
        public bool isClear = false;
        /// <summary>
        /// Unity's UI mesh pipeline calls this whenever the graphic rebuilds its mesh; the quads
        /// added here are appended to that mesh.
        /// </summary>
        public override void ModifyMesh(VertexHelper vh)
        {
            if (isClear)
            {
                vh.Clear();
            }else
            IsBottom = true;
            // Every call needs an Image on the same GameObject; its rect supplies the size and the
            // pivot.
            float width = gameObject.GetComponent<Image>().rectTransform.rect.width;
            float height = gameObject.GetComponent<Image>().rectTransform.rect.height;
            Vector2 pivotPos = gameObject.GetComponent<Image>().rectTransform.pivot;

            // The left edge is at -width*pivot.x and the bottom at -height*pivot.y. For example,
            // width 100, height 40 and pivot (0.5, 0.5) give x from -50 to 50 and y from -20 to
            // 20. The bottom strip then covers y -20 to -18 with lineWidth 2.
            if (IsBottom)
            {
                vh.AddUIVertexQuad(getQua(new Vector2(-width * pivotPos.x, -height * pivotPos.y), 
                    new Vector2(-width * pivotPos.x, -height * pivotPos.y+lineWidth), 
                    new Vector2(width-width * pivotPos.x, -height * pivotPos.y+lineWidth), 
                    new Vector2(width-width * pivotPos.x, -height * pivotPos.y)));
            }
            // The top strip sits inside the rect, from the top edge down by lineWidth.
            if (IsTop)
            {
                vh.AddUIVertexQuad(getQua(new Vector2(-width * pivotPos.x, -height * pivotPos.y+height-lineWidth),
                    new Vector2(-width * pivotPos.x, -height * pivotPos.y + height),
                    new Vector2(width - width * pivotPos.x, -height * pivotPos.y + height),
                    new Vector2(width - width * pivotPos.x, -height * pivotPos.y-lineWidth+height)));
            }
            // The side strips run the full height, so they overlap the top and bottom strips at
            // the corners.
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
                    new Vector2(-width * pivotPos.x +width, -height * pivotPos.y + height),
                    new Vector2(-width * pivotPos.x + width, -height * pivotPos.y)));
            }
        }

        /// <summary>
        /// Builds four vertices in the order given, all with lineColor; AddUIVertexQuad joins them
        /// into two triangles.
        /// </summary>
        private UIVertex[] getQua(Vector2 v1,Vector2 v2,Vector2 v3, Vector2 v4)
        {
            // The lookup runs once per quad, so up to four times per rebuild, and it overwrites
            // the public lineColor field.
            if (Application.isPlaying&&useColorFromExcel)
            {
       
                lineColor = SkinManager.instance.GetColorFromExcel(strExcel)
                    ;
            }
            UIVertex[] quad = new UIVertex[4];
            quad[0] = new UIVertex() { position = v1, color = lineColor };
            quad[1] = new UIVertex() { position = v2, color = lineColor };
            quad[2] = new UIVertex() { position = v3, color = lineColor };
            quad[3] = new UIVertex() { position = v4, color = lineColor};
            return quad;
        }
    }
}
