/*
 * Static helpers for common Unity jobs: starting coroutines on a chosen or default host, getting
 * or adding components, parenting objects with a reset local pose, destroying children, blending
 * colours, and formatting times, dates and random IDs. When no host is given, coroutines run on
 * MainMono of the MainBehaviour singleton, so that singleton must exist before they are used. Most
 * helpers that take Unity objects check them for null first, and Unity's overloaded null
 * comparison also treats destroyed objects as null. The colour overload that takes a range clamps
 * through Normalize and then calls LerpColor.
 */
using Client;
using UnityEngine;

namespace Client.Utils
{
    public static class Common
    {

        #region mono
        /// <summary>
        /// The coroutine runs on the shared host rather than on the caller, so it stops only when
        /// that host object is deactivated or destroyed.
        /// </summary>
        public static Coroutine StartCoroutine(System.Collections.IEnumerator ie)
        {
            return MonoSingleton<MainBehaviour>.Instance.MainMono.StartCoroutine(ie);
        }

        public static Coroutine StartCoroutine(System.Collections.IEnumerator ie, MonoBehaviour mono)
        {
            // A destroyed host also compares equal to null here, so the coroutine falls back to
            // the shared host instead of throwing.
            if (mono != null)
            {
                return mono.StartCoroutine(ie);
            }
            return StartCoroutine(ie);
        }
        #endregion

        #region component
        /// <summary>
        /// Returns the existing T when one is present, so repeated calls never stack duplicates; a
        /// new component is added only when none is found.
        /// </summary>
        private static T addComponent<T>(GameObject obj) where T : Component
        {
            if (null == obj)
            {
                return null;
            }

            T com = obj.GetComponent<T>();
            if (null == com)
            {
                com = obj.AddComponent<T>();
            }

            return com;
        }

        public static T AddComponent<T>(GameObject obj) where T : Component
        {
            return addComponent<T>(obj);
        }
        public static T AddComponent<T>(Component obj) where T : Component
        {
            return addComponent<T>(obj.gameObject);
        }

        /// <summary>
        /// Unlike AddComponent, this never creates the component: a missing one is logged with the
        /// object's name and null is returned.
        /// </summary>
        public static T GetComponet<T>(this GameObject obj) where T : Component 
        {
            if (null == obj)
            {
                return null;
            }

            T com = obj.GetComponent<T>();
            if (null == com)
            {
                LogManager.GetInstance().error("GetComponet<T>(GameObject) {0} is null",  obj.name);
            }
            return com;
        }
        #endregion

        #region hierarchy
        public static void AddChild(GameObject parent, GameObject child)
        {
            if(null == parent || null == child)
            {
                return;
            }

            AddChild(parent.transform, child.transform);
        }

        public static void AddChild(Transform parent, Transform addtran)
        {
            if(null == parent || null == addtran)
            {
                return;
            }
			// SetParent keeps the world pose by default, so the local values must be reset after
			// it; values set before would be overwritten by the parent change. The child ends at
			// the parent's origin with unit scale and no rotation.
			addtran.SetParent (parent);
			addtran.localScale = Vector3.one;
			addtran.localPosition = Vector3.zero;
			addtran.localEulerAngles = Vector3.zero;
        }

        public static void AddChildRecTransform(this Transform parent, Transform addtran)
        {
            if (null == parent || null == addtran)
            {
                return;
            }
			addtran.SetParent (parent);
			addtran.localScale = Vector3.one;
			addtran.localPosition = Vector3.zero;
			addtran.localEulerAngles = Vector3.zero;
        }

        public static void AddChildRecTransform(this RectTransform parent, RectTransform addtran)
        {
            if (null == parent || null == addtran)
            {
                return;
            }
			// Same reset as the Transform overloads; anchors and pivot are not touched.
			addtran.SetParent (parent);
			addtran.localScale = Vector3.one;
			addtran.localPosition = Vector3.zero;
			addtran.localEulerAngles = Vector3.zero;
        }

        public static void AddChild(Transform parent, Transform addtran, Vector3 scale,Vector3 position, Vector3 angle)
        {
            if (null == parent || null == addtran)
            {
                return;
            }

            addtran.SetParent(parent);
            addtran.localScale = scale;
            addtran.localPosition = position;
            addtran.localEulerAngles = angle;
        }

        public static void ClearChildren(GameObject obj)
        {
            if (null == obj)
            {
                return;
            }

            // Object.Destroy is deferred to the end of the frame, so childCount does not change
            // during the loop and every index is visited; the children still exist until then.
            for (int index = 0; index < obj.transform.childCount; index++)
            {
                Object.Destroy(obj.transform.GetChild(index).gameObject);
            }
        }

        public static void ClearChildren(this Component com)
        {
            if (null == com)
            {
                return;
            }

            ClearChildren(com.gameObject);
        }
        #endregion

        #region color
        public static Color LerpColor(Color from, Color to, float value)
        {
            // Unclamped, per channel including alpha: value 0.5 from black (0,0,0,1) to white
            // (1,1,1,1) gives (0.5,0.5,0.5,1), and values outside 0..1 extrapolate.
            return (to - from) * value + from;
        }

        public static Color LerpColor(Color from, Color to, float low, float high, float value)
        {
            // Normalize clamps first, so a value outside low..high yields exactly from or to.
            float per = Normalize(low, high, value);
            return LerpColor(from, to, per);
        }
        #endregion

        /// <summary>
        /// Maps value into 0..1: low 10, high 20, value 15 gives 0.5. The bounds are tested first,
        /// so the division runs only when low &lt; value &lt; high, and equal or reversed bounds
        /// never divide by zero.
        /// </summary>
        public static float Normalize(float low, float high, float value)
        {
            if (value <= low)
            {
                return 0.0f;
            }
            else if (value >= high)
            {
                return 1.0f;
            }
            else
            {
                return (value - low) * 1.0f / (high - low); 
            }
        }
        public static string GetTimeString(float seconds)
        {
            // 125.7 seconds gives 2 minutes and 5 seconds, "02:05"; minutes are not wrapped into
            // hours, so 6000 seconds prints "100:00".
            int second = (int)(seconds % 60);
            int mints = (int)(seconds/60);

            return string.Format("{0:00}:{1:00}", mints, second);

        }
        public static string GetDateString(int year, int month, int day)
        {
            // An impossible year, month or day makes the DateTime constructor throw
            // ArgumentOutOfRangeException; the month abbreviation follows the current culture.
            System.DateTime date = new System.DateTime(year, month, day);
            return date.ToString("MMM dd, yyyy");
        }
        public static string GenerateId()
        {
            long i = 1;
            // Multiplies the 16 GUID bytes, each plus one, subtracts the current local ticks and
            // prints lowercase hex. C# arithmetic is unchecked by default, so the product wraps
            // instead of throwing, and a negative result prints as 16 hex digits.
            foreach (byte b in System.Guid.NewGuid().ToByteArray())
                i *= ((int)b + 1);
            return string.Format("{0:x}", i - System.DateTime.Now.Ticks);
        }
        public static string Generate32Id()
        {
            // Default D format: 32 hex digits split by four hyphens, 36 characters in all.
            return System.Guid.NewGuid().ToString();
        }
    }
}
