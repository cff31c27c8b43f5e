/*
 * Gives a lazily built, cached list of ten Point objects, created from the COUNTDOWN resource on
 * the first call. UpdateProgress does nothing, and UpdatePointPos always returns true.
 */
using Client.Utils;
using zalroVex;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
public class PointsUI : MonoBehaviour
{
	private List<Point> list = null;
	public List<Point> GetList()
    {

        // Built once; later calls return the same list and the same ten Points.
        if (list == null)
        {
            list = new List<Point>();
            for (int i = 0; i < 10; i++)
            {
                Point temppoin = Client.Utils.MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<Point>(RESOURCE_ENUM.COUNTDOWN);
				list.Add (temppoin);
			}
		}
        return list;
    }
    public void UpdateProgress()
    {
    }

    public bool UpdatePointPos(Dictionary<HitState, int> hitState, int max, Image[] p)
    {
        return true;
    }
}
}
