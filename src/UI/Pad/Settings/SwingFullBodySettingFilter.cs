/*
 * Full-body swing settings pass through unfiltered: the bool overload returns the same array, and
 * the Toggle overload does nothing.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UI.Pad.Settings
{
    public class SwingFullBodySettingFilter : AbstractSettingFilter
    {

        public override bool[] FiltImpl(bool[] toggles)
        {
            return toggles;
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
            
        }
    }
}
