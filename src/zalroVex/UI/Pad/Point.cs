/*
 * Holds a timeline position for one person: value is pushed into the slider and index selects the
 * frame to show. init must be called before SetProgress, which writes to the slider.
 */
using UnityEngine.UI;
using UnityEngine;
using Client.Utils;

namespace zalroVex.UI.Pad
{
public class Point: MonoBehaviour
{
    public int index = 0;
    public float value = 0;

    public int peopleId;
    public Slider progress;
    Image sprite;

    public void init(int _peopleId, Slider _slider)
    {
        peopleId = _peopleId;
        progress = _slider;
    }

    public void SetProgress()
    {
        progress.value = value;
        PlayInFram(index, peopleId);
    }

    public void PlayInFram(int index, int peopleid)
    {
        // peopleid is used directly as an index into PeopleMag's people list.
        People currentPeople = MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleid];
        currentPeople.PlayInOneFarme(index);
    }
}
}
