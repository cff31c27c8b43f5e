using UnityEngine;

/// <summary>
/// A floating number beside a body line (the IP_NUMBER view). Its template item cloneItem stays
/// switched off; the first RefreshText clones it under this object and the copy shows the text.
/// </summary>
public class ThreeDNumberItem : MonoBehaviour
{
    public GameObject cloneItem;
    public Color normalColor = Color.white;
    public Color outRangeColor = Color.red;

    private NumberLabel label;

    private NumberLabel Label
    {
        get
        {
            if (label == null)
            {
                label = Instantiate(cloneItem, transform).GetComponent<NumberLabel>();
                label.SetActive(true);
            }
            return label;
        }
    }

    public void RefreshText(string text)
    {
        Label.SetText(text);
    }

    public void RefreshPosition(Vector3 position, Quaternion rotation)
    {
        transform.position = position;
        transform.rotation = rotation;
    }

    public void SetNumberColor(Color color)
    {
        Label.SetColor(color);
    }

    public void SetNumberNormalColor()
    {
        SetNumberColor(normalColor);
    }

    public void SetOutRangeColor(bool isOutRange)
    {
        SetNumberColor(isOutRange ? outRangeColor : normalColor);
    }
}
