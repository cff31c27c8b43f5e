/*
 * Keeps the bool array unchanged. For a Toggle list, it first lets the shared internalFilter
 * enable screen toggles, then makes every toggle interactable.
 */
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI.Pad.Settings
{
    public class ScreenSettingFilter : AbstractSettingFilter
    {
        public override bool[] FiltImpl(bool[] toggles)
        {
            return toggles;
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
            // Runs before the null/empty check, so internalFilter also receives null or empty
            // lists.
            AbstractSettingFilter.internalFilter.EnableScreenToggle(toggles);
            if (toggles == null || toggles.Count <= 0)
            {
                return;
            }
            foreach (Toggle toggle in toggles)
            {
                toggle.interactable = true;
            }
        }
    }
}
