// Stand-in for the on-screen keyboard (a host program): text is typed to the player, so the keyboard is never
// shown; a call only logs.
using UnityEngine;

/// <summary>
/// Shows the on-screen keyboard for an input field and hides it again. isPad: the keyboard covers the lower
/// half of the screen, so panels move up while it shows.
/// </summary>
public class KeyBoardManager
{
    public static readonly KeyBoardManager instance = new KeyBoardManager();

    public bool isPad;

    public void callKeyBoardBtn(bool isShow, GameObject target)
    {
        Debug.Log("KeyBoardManager: keyboard " + (isShow ? "for " + (target != null ? target.name : "nothing") : "hidden"));
    }

    public void SetKeyBoardGameObjectHide()
    {
        callKeyBoardBtn(false, null);
    }
}
