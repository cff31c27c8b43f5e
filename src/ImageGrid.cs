/*
 * A mesh effect that draws a grid of solid-colored line quads over an Image's rect. Horizontal
 * lines split the height into gridRow bands. Vertical lines either split the width into gridColumn
 * bands or, with isAdustRation, use the row spacing so that cells come out square.
 */
using UnityEngine;
using UnityEngine.UI;

public class ImageGrid : BaseMeshEffect {
    public bool isClear;
    public bool isAdustRation;
    public int gridRow = 10;
    public int gridColumn = 10;
    public float lineWidth = 2f;
    public Color lineColor = Color.gray;
    public override void ModifyMesh(VertexHelper vh) {
        // Clearing removes the Image's own geometry so only the grid lines are drawn.
        if (isClear)
        {
            vh.Clear();
        }
        float width = gameObject.GetComponent<Image>().rectTransform.rect.width;
        float height = gameObject.GetComponent<Image>().rectTransform.rect.height;

        float ration = width / height;

        // For example, a height of 200 with gridRow 10 gives spacing 20 and nine lines at 20
        // through 180, each lineWidth thick and extending upward; the edges get no line.
        float rowHeiht = height/ gridRow;
        for (int i = 1; i < gridRow; i++)
        {
            vh.AddUIVertexQuad(getQua(new Vector2(0, rowHeiht*i), new Vector2(0, rowHeiht * i + lineWidth), new Vector2(width, rowHeiht * i + lineWidth), new Vector2(width, rowHeiht * i)));
        }

        float columnWidth = 0;
        int columns = 0;
        if (isAdustRation)
        {
            // With width 400, height 200 and gridColumn 10, ration is 2, so columnWidth is 20
            // (height / gridColumn) and columns is 20, giving 19 lines. When gridRow equals
            // gridColumn, this makes the cells square.
            columnWidth = width / gridColumn / ration;
            columns = (int)(gridColumn*ration);
        }
        else
        {
            columnWidth = width / gridColumn;
            columns = gridColumn;
        }

        for (int i = 1; i < columns; i++)
        {
            vh.AddUIVertexQuad(getQua(new Vector2(columnWidth * i, 0), new Vector2(columnWidth * i, height), new Vector2(columnWidth * i + lineWidth, height), new Vector2(columnWidth * i + lineWidth,0)));
        }
    }

    /// <summary>
    /// Builds a four-vertex quad in the given order for AddUIVertexQuad, shifting the points by
    /// rect.min. The grid is computed from the bottom-left corner at 0,0, and the shift turns that
    /// into the rect's pivot-relative space.
    /// </summary>
    private UIVertex[] getQua(Vector2 v1,Vector2 v2, Vector2 v3, Vector2 v4)
    {
        Vector2 offset = gameObject.GetComponent<Image>().rectTransform.rect.min;
        v1 += offset; v2 += offset; v3 += offset; v4 += offset;
        UIVertex[] uiVs = new UIVertex[4];
        uiVs[0] = new UIVertex() {
            position = v1,
            color = lineColor
        };
        uiVs[1] = new UIVertex()
        {
            position = v2,
            color = lineColor
        };
        uiVs[2] = new UIVertex()
        {
            position = v3,
            color = lineColor
        };
        uiVs[3] = new UIVertex()
        {
            position = v4,
            color = lineColor
        };
        return uiVs;
    }
}
