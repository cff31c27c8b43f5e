/*
 * Keeps the set of EToggleB members that registered with it and unchecks all the other members
 * when one becomes checked. Unchecking a member changes nothing else. The AllSwitchOff flag is
 * read by the toggles to decide whether a checked toggle may be unchecked by a click.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.Events;
namespace ALROVO
{
    public class EToggleBGroup : MonoBehaviour
    {
        public bool AllSwitchOff = false;
        List<EToggleB> list = new List<EToggleB>();
        public void AddChildTog(EToggleB tog)
        {
            // Duplicate registrations are ignored, so each toggle gets at most one callback per
            // change.
            if (!list.Contains(tog))
            {
                list.Add(tog);
            }
        }

        public void OnChildTogValueChage( EToggleB to,bool isCheck)
        {
            if (!isCheck)
            {
                return;
            }
            // Sends false to every member; ParentCallback skips the sender and any member already
            // off.
            for (int i = 0; i < list.Count; i++)
            {
                if (list[i])
                {
                    list[i].ParentCallback(to,!isCheck);
                }
            }
        }
    }
}
