// Stand-in for the host's window control (the Windows player's window styles): there is no window here, so a
// style only sets Screen.fullScreen, and minimising is logged.
using Client.Utils;
using UnityEngine;

/// <summary>
/// Switches the program's window between full screen and windowed full screen, and minimises it.
/// </summary>
public class WindowMod : MonoSingleton<WindowMod>
{
    public enum appStyle
    {
        FullScreen,
        WindowedFullScreen
    }

    private appStyle currentStyle = appStyle.FullScreen;

    public void InitWnd()
    {
        SetWindow(currentStyle);
    }

    public void SetWindow(appStyle style)
    {
        currentStyle = style;
        Screen.fullScreen = style == appStyle.FullScreen;
    }

    public void WindMin()
    {
        Debug.Log("WindowMod: minimised");
    }

    public void ReShowCurrentWindow()
    {
        SetWindow(currentStyle);
    }
}
