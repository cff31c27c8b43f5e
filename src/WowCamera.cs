/*
 * Orbits the camera around a target. Drag and pinch amounts are pushed in through UpdateDrag and
 * UpdatePinch, applied once per frame in Move from LateUpdate, and then cleared. Yaw and pitch
 * live in static fields, so all instances share them. Preset views either queue a roughly
 * one-second coroutine, or retarget one already in progress by resetting its progress. The
 * coroutine eases the angles, the zoom distance and the target's local position together. The zoom
 * works in steps: pinch adjusts desiredDistance, which is clamped, and currentDistance eases
 * toward it.
 */
using Client.Utils;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI.Pad;
using System.Collections;
using UnityEngine;

public class WowCamera : MonoBehaviour
{
    [SerializeField]
    private LayerMask layerMask;
    public Transform target;
    public Transform targetParent;
    public float targetHeight = 1.7f;
    public float distance = 5f;
    public float maxDistance = 20f;
    public float minDistance = 0.6f;
    public float xSpeed = 250f;
    public float ySpeed = 120f;
    public int yMinLimit = -80;
    public int yMaxLimit = 80;
    public int zoomRate = 40;
    public float rotationDampening = 3f;
    public float zoomDampening = 0.1f;

    /// <summary>
    /// Because these are static, Start on any instance overwrites the yaw and pitch for every
    /// camera.
    /// </summary>
    [SerializeField]
    private static float x = 0;
    [SerializeField]
    private static float y;
    public float lastYaw;
    public float lastPitch;

    [SerializeField]
    private float currentDistance;
    [SerializeField]
    private float desiredDistance;
    [SerializeField]
    private float correctedDistance;

    protected bool isCtrl;
    public float CurrentDistance
    {
        get
        {
            return currentDistance;
        }
        set
        {
            currentDistance = value ;
        }
    }
    public float DesiredDistance
    {
        set 
        {
            desiredDistance = value; 
        }
    }
    [SerializeField]
    private Vector3 targetForword;
    public Vector3 TargetForword 
    {
        set 
        {
            targetForword = value;
        }
    }

    public Vector2 DragDelVector = Vector2.zero;
    private Vector3 mouseStartPos = (Vector3)Vector2.zero;
    private Vector3 offsetMouse = (Vector3)Vector2.zero;
    private float startDistance;


    private Vector2 oldPosition1 = Vector2.zero;
    private Vector2 oldPosition2 = Vector2.zero;
    public float PinchDis;

    private float currentY;
    private float currentX;

    private void Start()
    {
        Vector3 angles = base.transform.eulerAngles;
        this.startDistance = this.distance;
        y = angles.x;
        x = angles.y;

        this.currentDistance = this.distance;
        this.desiredDistance = this.distance;
        this.correctedDistance = this.distance;
        if (base.GetComponent<Rigidbody>())
        {
            base.GetComponent<Rigidbody>().freezeRotation = true;
        }
    }

    private void LateUpdate()
    {

        Move();

        // ViewRot only raises this flag. The coroutine starts here, after Move, at most once per
        // frame.
        if (needToRot)
        {
            needToRot = false;
            StartCoroutine(ViewRotImpl());
        }
    }

    public void UpdateDrag(Vector2 _dragDelVector)
    {
        DragDelVector = _dragDelVector;
    }

    public void UpdatePinch(float pinch)
    {
        PinchDis = pinch;
    }



    public void Move()
    {
        if (!target || isCtrl)
        {
            return;
        }

        // For example, a horizontal drag of 10 with xSpeed 250 adds 10 × 250 × 0.003 = 7.5 degrees
        // of yaw. A positive vertical drag lowers y.
        if (Vector2.zero != DragDelVector)
        {
            x += DragDelVector.x * xSpeed * 0.003f;
            y -= DragDelVector.y * ySpeed * 0.003f;
            DragDelVector = Vector2.zero;
        }

        // lastYaw and lastPitch keep the values from before pitch is clamped.
        lastYaw = x;
        lastPitch = y;
        y = ClampAngle(y, yMinLimit, yMaxLimit);
        Quaternion rotation = Quaternion.Euler(y, x, 0);

        // The clamped value becomes correctedDistance before the pinch is subtracted. A pinch
        // therefore affects this frame's target only after the next frame's clamp.
        desiredDistance = Mathf.Clamp(desiredDistance, minDistance, maxDistance);

        this.correctedDistance = desiredDistance;

        // The step is proportional to the current distance. For example, pinch 0.5, deltaTime
        // 0.02, zoomRate 40 and distance 5 give 2, moving desiredDistance from 5 to 3. A positive
        // pinch moves the camera closer.
        float distanceDel = PinchDis * Time.deltaTime * zoomRate * Mathf.Abs(desiredDistance);
        PinchDis = 0;

        desiredDistance -= distanceDel;


        // With zoomDampening 0.1 the blend factor is tiny (about 0.0017 per frame at 60 fps), so
        // the distance approaches its target slowly.
        this.currentDistance = Mathf.Lerp(this.currentDistance, this.correctedDistance, Time.deltaTime * zoomDampening);


        // at the very end we calculate the new position based of all our above calculations
        Vector3 position = target.position - (rotation * Vector3.forward * currentDistance + new Vector3(0, -targetHeight, 0));

        transform.position = position;
        transform.rotation = rotation;
    }

    /// <summary>
    /// The angle is wrapped by a single 360, then clamped. For example, 370 becomes 10 before the
    /// clamp to [min, max].
    /// </summary>
    private static float ClampAngle(float angle, float min, float max)
    {
        if (angle < -360F)
            angle += 360F;
        if (angle > 360F)
            angle -= 360F;
        return Mathf.Clamp(angle, min, max);
    }

    /// <summary>
    /// A zero rotValue means no view animation is partway through, so a new one is queued.
    /// Otherwise the running one is retargeted. This view is yaw 0 and pitch 90.
    /// </summary>
    public void TopView()
    {
        if (this.rotValue == 0.0f)
        {
            this.ViewRot(0f, 90f);
        }
        else
        {
            this.ViewChange(0f, 90f);
        }
    }

    public void FontView()
    {
        if (this.rotValue == 0.0f)
        {
            this.ViewRot(180f, 0f);
        }
        else
        {
            this.ViewChange(180f, 0f);
        }
    }

    /// <summary>
    /// The default yaw is 270. It switches to 90 when the first person has swing data whose user's
    /// grasp_ClubeStyle is false, or on the Swing page when the applied user's flag is false. The
    /// second check can only set 90, never restore 270.
    /// </summary>
    public void DTLView()
    {
        int defValue = 270;

        if (MonoSingleton<PeopleMag>.Instance.FirstPeople == null ||
            MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentSwingClubData == null ||
            MonoSingleton<PeopleMag>.Instance.FirstPeople.CurrentSwingClubData.userInfo.userBaseInfo.grasp_ClubeStyle == true)
        { }
        else
        {
            defValue = 90;
        }

        if (MonoSingleton<MainUIContext>.Instance._currentPage == PageType.Swing &&
            Singleton<DataManager>.Instance.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle == false)
        {
            defValue = 90;
        }


        if (this.rotValue == 0.0f)
        {
            this.ViewRot(defValue, 0f);
        }
        else
        {
            this.ViewChange(defValue, 0f);
        }
    }

    private void ViewRot(float xvalue, float yvalue)
    {
        // Requests are ignored while the coroutine runs. Callers normally use ViewChange in that
        // case.
        if (this.isRotRunning)
            return;


        this.rotx = xvalue;
        this.roty = yvalue;
        this.needToRot = true;
    }

    private float rotx;
    private float roty;
    public bool isRotRunning;
    /// <summary>
    /// 旋轉
    /// </summary>
    /// <returns></returns>
    IEnumerator ViewRotImpl()
    {
        if (isRotRunning)
            yield break;

        isRotRunning = true;
        needToRot = false;

        rotValue = 0.0f;
        this.currentY = y;
        // Only yaw above 360 is reduced, and negative yaw is left as it is. Mathf.LerpAngle takes
        // the shorter way around in either case.
        if (x > 360.0f)
        {
            x %= 360.0f;
        }
        this.currentX = x;

        Vector3 targetPos = this.target.localPosition;
        camPostion_x = 0;
        camPostion_y = 0;
        // Progress rises by deltaTime, so the animation lasts about one second. desiredDistance
        // eases from its own updated value toward startDistance, so it settles faster than a
        // straight line. The target's local position moves from its saved value to zero.
        while (rotValue < 1.0f)
        {
            rotValue += Time.deltaTime;
            y = Mathf.LerpAngle(currentY, roty, rotValue);
            x = Mathf.LerpAngle(currentX, rotx, rotValue);
            desiredDistance = Mathf.Lerp(desiredDistance, startDistance, rotValue);
            target.localPosition = Vector3.Lerp(targetPos, Vector3.zero, rotValue);
            yield return null;
        }

        isRotRunning = false;
        rotValue = 0.0f;
    }

    private void ViewChange(float xvalue, float yvalue)
    {
        // This restarts the progress with the current angles as the new start. A running
        // ViewRotImpl loop reads these fields on its next frame.
        this.rotValue = 0.0f;
        this.currentY = y;
        this.currentX = x;
        this.rotx = xvalue;
        this.roty = yvalue;
    }

    private float rotValue = 0.0f; // 旋轉值
    private bool needToRot = false; // 是否需要旋轉

    private static float camPostion_x;
    private static float camPostion_y;

    #region 鏡頭動態效果
    /// <summary>
    /// 設定鏡頭
    /// </summary>
    public void setCameraOriginalPos()
    {
        // Move rewrites transform.position every LateUpdate while a target is set and isCtrl is
        // false. In that state this position lasts one frame.
        transform.position = new Vector3(-0.3f, 1f, 3f);
    }

    /// <summary>
    /// 鏡頭放遠
    /// </summary>
    public void setCameraZoomOut()
    {
        // The zoom presets set only the desired distance, so Move eases toward it.
        desiredDistance = 4f;
    }
    /// <summary>
    /// 鏡頭放近
    /// </summary>
    public void setCameraZoomIn()
    {
        desiredDistance = 3.5f;
    }

    /// <summary>
    /// 設定手部視角距離
    /// </summary>
    public void setCameraHandView()
    {
        // Setting all three distances jumps without easing. Later preset view animations also
        // return to this distance through startDistance.
        desiredDistance = 1.5f;
        currentDistance = 1.5f;
        startDistance = 1.5f;
    }

    /// <summary>
    /// 設定身體視角距離
    /// </summary>
    public void setCameraBodyView()
    {
        desiredDistance = 3.5f;
        currentDistance = 3.5f;
        startDistance = 3.5f;
    }
    #endregion
}
