/*
 * Spins a loading circle. A background thread adds rateCircle to rotationValue every 50 ms and
 * wraps it after 360, and FixedUpdate applies that value as a negative z rotation. InvokeRepeating
 * steps a frame counter every 0.02 s. OnDestroy aborts the thread.
 */
using UnityEngine;
using System.Threading;
using UnityEngine.UI;

public class LoadingBarUI : MonoBehaviour {

    [SerializeField]
    private int rateCircle = 3;

    [SerializeField]
    private Transform circle;
    [SerializeField]
    private Image logoSprite;

    private int rotationValue = 0;
    private int number = 1;
    private Thread th;

    void Start()
    {
        InvokeRepeating("logoChange", .1f, .02f);
        ThreadStart ts = () =>
        {
            for (int i = 0; i < 100000; i++)
            {
                // 100000 passes of 50 ms end the loop after about 5000 seconds, and after that the
                // circle stops turning.
                Thread.Sleep(50);
                rotationValue += rateCircle;
                if (rotationValue > 360)
                {
                    rotationValue = 0;
                }
            }
        };
        th = new Thread(ts);
        th.Start();
    }
    /// <summary>
    /// OnDestroy is called when the MonoBehaviour will be destroyed.
    /// </summary>
    void OnDestroy()
    {
        if (th != null)
        {
            th.Abort();
        }
    }

    void FixedUpdate()
    {
        circle.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotationValue));
    }

    private void logoChange()
    {
        // number cycles 2, 3 … 14 and then back to 2, because a value above 13 is reset to 1
        // before the increment.
        if (number > 13)
        {
            number = 1;
        }
        number++;
    }

}
