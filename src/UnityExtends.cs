using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Small helpers on engine types: a camera's layer culling, opaque colours given as 0-255 values and
/// an image's place on its canvas.
/// </summary>
public static class UnityExtends
{
    public static void LayerCullingShow(this Camera camera, string layerName)
    {
        camera.cullingMask |= 1 << LayerMask.NameToLayer(layerName);
    }

    public static void LayerCullingHide(this Camera camera, string layerName)
    {
        camera.cullingMask &= ~(1 << LayerMask.NameToLayer(layerName));
    }

    public static Color RGBInt(this Color color, int r, int g, int b)
    {
        return new Color(r / 255f, g / 255f, b / 255f);
    }

    /// <summary>
    /// The image's rect as parts of the canvas: x and y of its lower left corner, then width and
    /// height, as a camera's viewport rect takes them.
    /// </summary>
    public static Vector4 CalculateImageWorldPosRation(this Image image, Canvas canvas)
    {
        Vector3[] imageCorners = new Vector3[4];
        Vector3[] canvasCorners = new Vector3[4];
        image.rectTransform.GetWorldCorners(imageCorners);
        ((RectTransform)canvas.transform).GetWorldCorners(canvasCorners);
        float width = canvasCorners[2].x - canvasCorners[0].x;
        float height = canvasCorners[2].y - canvasCorners[0].y;
        return new Vector4((imageCorners[0].x - canvasCorners[0].x) / width, (imageCorners[0].y - canvasCorners[0].y) / height,
            (imageCorners[2].x - imageCorners[0].x) / width, (imageCorners[2].y - imageCorners[0].y) / height);
    }
}
