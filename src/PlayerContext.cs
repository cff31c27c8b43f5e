/*
 * Singleton holding a help-tips flag and four more flags, all true at start.
 */
using Client.Utils;

public class PlayerContext : MonoSingleton<PlayerContext>
{
    public bool isShowHelpTips = true;
    public bool[] ishows = new bool[] { true, true, true, true };
}
