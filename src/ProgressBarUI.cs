/*
 * Shows or hides the serialized loadingBar object by switching its active state.
 */
using UnityEngine;

public class ProgressBarUI : MonoBehaviour {

    [SerializeField]
    private GameObject loadingBar;

    public void setProgressUIBarOpen(string text = "Loading......")
    {
        loadingBar.SetActive(true);
    }

    public void setProgressUIBarClose()
    {
        loadingBar.SetActive(false);
    }

}
