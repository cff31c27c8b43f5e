/*
 * Passes toggles through unchanged: the array is returned as is and Toggle lists are left alone,
 * so any effect comes from children.
 */
using UI.Pad.Swing;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI.Pad.Settings
{
    public class ReviewSettingFilter : AbstractSettingFilter
    {
        public ReviewSettingFilter()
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
