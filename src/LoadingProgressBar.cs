/*
 * Drives a Unity Scrollbar as a looping loading indicator. A repeating timer started in Start
 * advances a shared progress value, and Update copies that value to the bar every frame. With
 * updateSize set, the handle grows from the start of the bar; otherwise a fixed-size handle slides
 * along it. StartUpdate and StopUpdate switch the automatic advance on or off, and SetProgress
 * overwrites the value at any time.
 */
using UnityEngine;
using UnityEngine.UI;

public class LoadingProgressBar : MonoBehaviour
{
    public bool updateSize;
    public Scrollbar loadingbar;
    public Image loadingHandle;

    private float updateVal;
    public float updateStep = 0.1f;
    private bool updating = true;

    readonly float UpdateInterval = 0.05f;

    private void Awake()
    {
        if(loadingbar == null)
        {
            loadingbar = GetComponent<Scrollbar>();
        }
        if (loadingHandle == null)
        {
            // Falls back to the handle image at the child path "Sliding Area/Handle" when none is
            // assigned in the inspector.
            loadingHandle = transform.Find("Sliding Area/Handle").GetComponent<Image>();
        }
    }

    // Use this for initialization
    void Start()
    {
        updateVal = 0f;
        // The timer begins after 0.1 seconds and then runs every UpdateInterval seconds,
        // independently of the frame rate.
        InvokeRepeating("UpdateLoadingBarStep", 0.1f, UpdateInterval);
    }

    public void HideLoadingHandle()
    {
        if (loadingHandle == null)
        {
            loadingHandle = transform.Find("Sliding Area/Handle").GetComponent<Image>();
        }

        if (loadingHandle != null)
        {
            loadingHandle.gameObject.SetActive(false);
        }
    }

    public void ShowLoadingHandle()
    {
        if (loadingHandle != null)
        {
            loadingHandle.gameObject.SetActive(true);
        }
    }

    public void SetProgress(float p)
    {
        updateVal = p;
    }

    public void StartUpdate(float startProgress = 0f)
    {
        updating = true;
        updateVal = startProgress;
        ShowLoadingHandle();
    }

    public void StopUpdate(float endProgress = 1f)
    {
        updating = false;
        // Freezes the value, by default at a full bar, and leaves the handle's visibility
        // unchanged.
        updateVal = endProgress;
    }

    void UpdateLoadingBarStep()
    {
        if (updating&&  loadingbar != null && loadingbar.isActiveAndEnabled)
        {
            // Each tick adds updateStep times 0.05. With the default step of 0.1, that is 0.005
            // per tick, or 0.1 per second at 20 ticks per second.
            updateVal += updateStep * UpdateInterval;
            if (updateVal > 1)
            {
                // The value wraps to empty instead of clamping, so the bar loops about every 10
                // seconds at the default step.
                updateVal = 0f;
            }
        }
    }

    void Update()
    {
        if (loadingbar != null && loadingbar.isActiveAndEnabled)
        {
            if (updateSize)
            {
                loadingbar.value = 0;
                loadingbar.size = updateVal;
                // Hides the graphic when the handle would be almost zero length.
                if (updateVal < 0.01f)
                {
                    loadingbar.targetGraphic.gameObject.SetActive(false);
                }
                else
                {
                    loadingbar.targetGraphic.gameObject.SetActive(true);
                }
            }
            else
            {
                loadingbar.size = 0.1f;
                loadingbar.value = updateVal;
            }
        }
    }
}
