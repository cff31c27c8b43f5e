/*
 * Turns slider input into single-frame playback of one person from PeopleMag's list. Each method
 * acts only when the person can play and is not currently playing.
 */
using UnityEngine;
using UnityEngine.UI;
using Client.Utils;

namespace zalroVex.UI.Pad
{
public class ProgressEvent : MonoBehaviour {

    public int peopleid;
    People people;
    // Use this for initialization
    void Start()
    {
        // The person is fixed at Start; later changes to peopleid have no effect.
        people = MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleid];
    }
    /// <summary>
    /// 拖动进度条播放
    /// </summary>
    /// <param name="progress"></param>
    public void PlayInFrame(float progress)
    {
        if (people != null)
        {
            if (people.IsCanPlay() && people.playerState != PlayerState.Play)
            {
                people.SignPauseTime();
                // The 10000 factors cancel, so the index is floor(progress × frame count). For
                // example, 0.5 with 200 frames gives frame 100.
                int index =Mathf.FloorToInt(progress * 10000 * people.HitDatas.Count / 10000);
                people.ClearClubData();
                people.PlayInOneFarme(index);
                // At progress 1 the computed index equals the frame count, so the last real frame,
                // count − 1, is shown after it.
                if (progress == 1)
                {
                    people.PlayInOneFarme(people.HitDatas.Count - 1);
                }
            }
        }
    }
    /// <summary>
    /// 播放前一帧
    /// </summary>
    /// <param name="progress"></param>
    public void PlayPreviousFrame(Slider progress)
    {
        // Unlike PlayInFrame, there is no null check, so Start must have found the person.
        if (people.IsCanPlay() && people.playerState != PlayerState.Play)
        {
            // This scales by count − 1, not by count as in PlayInFrame. For example, 0.5 with 201
            // frames gives floor(100) − 1 = 99. Indexes below 0 are ignored.
            int index = Mathf.FloorToInt(progress.value * 10000 * (people.HitDatas.Count - 1) / 10000)-1;
            if (index < 0)
                return;
            people.PlayInOneFarme(index);
        }
    }

    /// <summary>
    /// 播放下一帧
    /// </summary>
    /// <param name="progress"></param>
    public void PlayNextFrame(Slider progress)
    {
        if (people.IsCanPlay() && people.playerState!= PlayerState.Play)
        {
            // Scaled by the full frame count plus one, with no upper clamp in this method.
            int index = Mathf.FloorToInt(progress.value * 10000 * people.HitDatas.Count / 10000) + 1;
            people.PlayInOneFarme(index);
        }
    }

}
}
