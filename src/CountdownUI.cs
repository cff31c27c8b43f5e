/*
 * Runs an on-screen countdown. StartCountDown sets count, shows the background and restarts the
 * CountDwon_impl coroutine. The coroutine shows one number image per second and plays a sound,
 * then hides the background and calls the callback. While flagCountDown is true, Update spins the
 * background. StopCountDown clears the flag and the callback, so a running countdown ends without
 * calling back.
 */
using UnityEngine;
using System.Collections;
using Client.Utils;
using UnityEngine.UI;

namespace zalroVex.UI.Pad {
public class CountdownUI : MonoBehaviour 
{
	public const int MIN_COUNT_DOWN_SECONDS = 3;
	public Image[] numberSprite;
	public Image numberBg;
	public int count = MIN_COUNT_DOWN_SECONDS;
	private int rateCircle = 3;
	public delegate void OnCallBack();
	public OnCallBack OnCallBackMethod;

	private int rotationValue = 0;
    public bool flagCountDown = false;
	public void Start () 
	{

	}

	public void StartCountDown()
	{
		StartCountDown (MIN_COUNT_DOWN_SECONDS);
	}
	public void StartCountDown(int time) 
	{
		StartCountDown (time, null);
	}

	public void StartCountDown(int time,OnCallBack _method) 
	{
		flagCountDown = true;
        numberBg.gameObject.SetActive(true);
		this.count = time;
        this.OnCallBackMethod = _method;
		// Shorter times are raised to the minimum, so StartCountDown(1) still counts 3 seconds.
		if(this.count < MIN_COUNT_DOWN_SECONDS)
		{
			this.count = MIN_COUNT_DOWN_SECONDS;
		}
		// The coroutine is started by name so StopCountDown can stop it by the same string.
		// Renaming the method breaks every call that names it.
		StopCoroutine ("CountDwon_impl");
		StartCoroutine ("CountDwon_impl");
	}

    void Update()
    {
        if (flagCountDown)
        {
            // The angle grows by rateCircle each frame, so the spin speed follows the frame rate;
            // it resets to 0 once it passes 360.
            rotationValue += rateCircle;
            numberBg.transform.localRotation = Quaternion.Euler(new Vector3(0, 0, -rotationValue));
            if (rotationValue > 360)
            {
                rotationValue = 0;
            }
        }
    }

	public void StopCountDown()
	{
        flagCountDown = false;
		OnCallBackMethod = null;
		
        numberBg.gameObject.SetActive(false);
        StopCoroutine ("CountDwon_impl");
        this.count = 0;
	}

	private IEnumerator CountDwon_impl()
	{
		// For count 3, i = 3 shows index 2 at once, then after one second each i = 2 and 1 shows
		// index 1 and 0, and i = 0 only waits. That is about three seconds from start to callback,
		// with no image change on the last step.
		for (int i = count; i >= 0; i--) 
		{
            if (!flagCountDown)
            {
                break;
            }
			if(i != count)
			{
				yield return new WaitForSeconds(1);
			}
            if (i > 0)
            {
                // numberSprite needs at least count entries; an index past the array leaves every
                // number image hidden.
                int index = (count < 0 ? 0 : i - 1);
                SetNumberImageVis(index);
                Client.Utils.Singleton<SoundManager>.Instance.playSound(SOUND.COLLECT, this.gameObject);
            }
		}
		numberBg.gameObject.SetActive(false);
        // A stop during the final wait clears both the flag and the callback, so nothing is
        // called.
        if(flagCountDown && OnCallBackMethod != null)
        {
            OnCallBackMethod();
        }
	}

    private void SetNumberImageVis(int index)
    {
        for (int i = 0; i < numberSprite.Length; i++)
        {
            if (i == index)
            {
                numberSprite[i].gameObject.SetActive(true);
            }
            else
            {
                numberSprite[i].gameObject.SetActive(false);
            }
        }
    }

	public void OnFinshTween()
	{

	}
}
}
