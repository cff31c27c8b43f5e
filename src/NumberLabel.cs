using UnityEngine;

/// <summary>
/// The text item of a ThreeDNumberItem: the template in the number view and the copies made of it.
/// </summary>
public class NumberLabel : MonoBehaviour
{
    public TextMesh textMesh;

    public void SetActive(bool isActive)
    {
        if (gameObject.activeSelf != isActive)
        {
            gameObject.SetActive(isActive);
        }
    }

    public void SetText(string text)
    {
        textMesh.text = text;
    }

    public void SetColor(Color color)
    {
        textMesh.color = color;
    }
}
