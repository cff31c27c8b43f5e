using UnityEngine;

/// <summary>
/// Spring-like motion -- the farther away the object is, the faster it moves.
/// </summary>

public class SpringPosition : MonoBehaviour
{
	static public SpringPosition current;

	/// <summary>
	/// Target position towards which the object will be moving.
	/// </summary>

	public Vector3 target = Vector3.zero;

	/// <summary>
	/// Strength of the spring. The higher the value, the faster the movement.
	/// </summary>

	public float strength = 10f;

	/// <summary>
	/// Whether the values will be calculated in world space instead of local space.
	/// </summary>

	public bool worldSpace = false;

	/// <summary>
	/// Whether the spring will ignore the time scale, continuing to update if the game is paused.
	/// </summary>

    public bool ignoreTimeScale = false;

    public bool updateScrollView = false;

    /// <summary>
    /// Event triggered when it is finished.
    /// </summary>
    public delegate void OnFinished();

    public SpringPosition.OnFinished onFinished;

	[SerializeField][HideInInspector] GameObject eventReceiver;
	[HideInInspector][SerializeField] public string callWhenFinished;

	Transform mTrans;
	float mThreshold = 0f;

	void Start () { mTrans = transform; }

	/// <summary>
	/// Advance toward the target.
	/// </summary>

	void Update ()
	{
		// The unscaled time option keeps the spring moving while timeScale is 0.
		float delta = ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;

		if (worldSpace)
		{
			// The stop distance is taken from the first distance after (re)enabling: 0.1% of the
			// squared distance in world space, 0.001% in local space.
			if (mThreshold == 0f) mThreshold = (target - mTrans.position).sqrMagnitude * 0.001f;
			mTrans.position = SpringLerp(mTrans.position, target, strength, delta);

			// Once close enough, the object snaps to the target, notifies listeners and disables
			// itself.
			if (mThreshold >= (target - mTrans.position).sqrMagnitude)
			{
				mTrans.position = target;
				NotifyListeners();
				enabled = false;
			}
		}
		else
		{
			if (mThreshold == 0f) mThreshold = (target - mTrans.localPosition).sqrMagnitude * 0.00001f;
			mTrans.localPosition = SpringLerp(mTrans.localPosition, target, strength, delta);

			if (mThreshold >= (target - mTrans.localPosition).sqrMagnitude)
			{
				mTrans.localPosition = target;
				NotifyListeners();
				enabled = false;
			}
		}
	}
	

	/// <summary>
	/// Linearly interpolate between the two vectors.
	/// </summary>

	public Vector3 SpringLerp (Vector3 from, Vector3 to, float strength, float deltaTime)
	{ return Vector3.Lerp(from, to, SpringLerp(strength, deltaTime)); }

	/// <summary>
	/// Simulates per-millisecond easing so the result does not depend on frame rate; frames are
	/// capped at 1 s. With strength 10 and 16 ms it gives 1 - 0.99^16, about 0.149.
	/// </summary>
	public float SpringLerp (float strength, float deltaTime)
	{
		if (deltaTime > 1f) deltaTime = 1f;
		int ms = Mathf.RoundToInt(deltaTime * 1000f);
		deltaTime = 0.001f * strength;
		float total = 0f;

		for (int i = 0; i < ms; ++i)
		{
			total = Mathf.Lerp(total, 1f, deltaTime);
		}
		return total;
	}

	void NotifyListeners ()
	{
		// While listeners run, current points at the spring that finished.
		current = this;

		if (onFinished != null)
        {
            onFinished.Invoke();
        }
			
		if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
			eventReceiver.SendMessage(callWhenFinished, this, SendMessageOptions.DontRequireReceiver);

		current = null;
	}

	/// <summary>
	/// Start the tweening process.
	/// </summary>

	static public SpringPosition Begin (GameObject go, Vector3 pos, float strength)
	{
		SpringPosition comp = go.GetComponent<SpringPosition>();
		if (comp == null)
		{
			comp = go.AddComponent<SpringPosition>();
        }

		comp.target = pos;
		comp.strength = strength;
		// Any earlier finish callback is dropped on each Begin.
		comp.onFinished = null;
        
        if (!comp.enabled)
        {
            // The threshold is reset only when the spring was disabled; a running spring keeps its
            // old stop distance.
            comp.mThreshold = 0f;
            comp.enabled = true;
        }

        return comp;
    }
}
