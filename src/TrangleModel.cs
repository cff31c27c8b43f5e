/*
 * Sizes and places a flat model whose x:y scale encodes an angle given in degrees.
 */
using UnityEngine;

public class TrangleModel : MonoBehaviour
{
    public Transform model;
    public float height = 1f;
    public float width = 1f;
    public void init(float height)
    {
        model.transform.localScale = new Vector3(height, height, 1);
    }

    /// <summary>
    /// 设置角度
    /// </summary>
    /// <param name="orign">原点</param>
    /// <param name="euler">方向</param>
    /// <param name="height">高度</param>
    /// <param name="angle">扇形角度</param>
    public void SetAngle(Vector3 orign, Vector3 euler, float height, float angle)
    {
        model.transform.position = orign;
        model.transform.eulerAngles = euler;

        // x becomes height times tan(angle), so angle 45 with height 2 gives a width of 2; init
        // instead sets x equal to height.
        float width = Mathf.Tan(angle * Mathf.Deg2Rad) * height;
        model.transform.localScale = new Vector3(width, height, 1);
    }
}
