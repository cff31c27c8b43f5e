/*
 * Keeps the bool array as given, but turns every toggle in a Toggle list interactable. It does
 * nothing when the list is null or empty.
 */
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI.Pad.Settings
{
    public class FreeScreenSettingFilter : AbstractSettingFilter
    {
        public override bool[] FiltImpl(bool[] toggles)
        {
            return toggles;
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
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
