/*
 * Leaves toggles unchanged: FiltImpl returns the same bool array and does nothing to a Toggle
 * list, leaving any effect to child filters.
 */
using UI.Pad.Swing;
using UnityEngine.UI;
using System.Collections.Generic;
using UnityEngine;

namespace UI.Pad.Settings
{
    public class CompareSettingFilter : AbstractSettingFilter
    {
        public CompareSettingFilter()
        { 
        }

        public override bool[] FiltImpl(bool[] toggles)
        {
            return toggles;
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
            
        }
    }
}
