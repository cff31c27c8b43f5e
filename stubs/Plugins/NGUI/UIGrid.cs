// Stand-in for NGUI's UIGrid (plug-in): lays its active children out in a row, cellWidth apart, when repositionNow is set.
using UnityEngine;

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;
    public bool repositionNow;

    void Update()
    {
        if (!repositionNow)
        {
            return;
        }
        repositionNow = false;
        int index = 0;
        foreach (Transform child in transform)
        {
            if (child.gameObject.activeSelf)
            {
                child.localPosition = new Vector3(cellWidth * index++, 0f, 0f);
            }
        }
    }
}
