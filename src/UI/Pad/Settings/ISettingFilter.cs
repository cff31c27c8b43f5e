/*
 * Filters a list of Toggle objects or an array of bool states, and lets other filters be added or
 * removed.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UI.Pad.Settings
{
    public interface ISettingFilter
    {
        void FiltToggle(IList<Toggle> toggles);
        void AddFilter(ISettingFilter filter);
        void RemoveFilter(ISettingFilter filter);
        bool[] FiltToggle(bool[] toggles);
    }
}
