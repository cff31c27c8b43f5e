using UnityEngine;

/// <summary>
/// Hand view helper: keeps how far the club is thrown up (positive) or down (negative) from the
/// gripping hand. Only that pitch is kept; People puts it on the club. It is optional: without one
/// in the scene People leaves the club as the data placed it.
/// </summary>
public class MotionEngine : MonoBehaviour
{
    public static MotionEngine Instance { get; private set; }

    public float clubUpThrowAngle;

    private void Awake()
    {
        Instance = this;
    }

    private void OnDestroy()
    {
        if (Instance == this)
        {
            Instance = null;
        }
    }

    /// <summary>
    /// handEuler is the hand's local rotation; the pitch between it and the club is the up-throw
    /// angle.
    /// </summary>
    public void GetHandAndClubInfo(ref Vector3 handEuler, Quaternion clubRotation)
    {
        clubUpThrowAngle = Mathf.Repeat(clubRotation.eulerAngles.x - handEuler.x + 180f, 360f) - 180f;
    }
}
