using UnityEngine;

/// <summary>
/// Sits on a figure's camera and draws the GL lines that PeopleShowMag hands it (guide lines,
/// joint trails) after the camera has rendered.
/// </summary>
public class RenderLine : MonoBehaviour
{
    public delegate void RenderLogic();

    public event RenderLogic OnRender;

    private void OnPostRender()
    {
        if (OnRender == null)
        {
            return;
        }
        GL.Begin(GL.LINES);
        OnRender();
        GL.End();
    }

    public void ClearAllLines()
    {
        OnRender = null;
    }
}
