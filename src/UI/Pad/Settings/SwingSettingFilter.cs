/*
 * Swing setting filter that returns flag arrays unchanged. For Toggle lists it first calls
 * internalFilter.EnableSwingToggle, then makes every toggle interactable if the list is non-null
 * and non-empty.
 */
using System;
using System.Collections.Generic;
using UnityEngine.UI;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;

namespace UI.Pad.Settings
{
    public class SwingSettingFilter : AbstractSettingFilter
    {
        public override bool[] FiltImpl(bool[] toggles)
        {
            return toggles;
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
            AbstractSettingFilter.internalFilter.EnableSwingToggle(toggles);
            if (toggles == null || toggles.Count <= 0) return;

            foreach (Toggle t in toggles)
            {
                t.interactable = true;
            }
        }
    }
}
