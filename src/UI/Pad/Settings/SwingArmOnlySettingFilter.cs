/*
 * Arm-only swing setting filter: the bool overload returns the result of
 * internalFilter.FiltArmOnlyDisplay, and the Toggle overload passes the toggles to FiltArmOnly.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UI.Pad.Settings
{
    public class SwingArmOnlySettingFilter : AbstractSettingFilter
    {
        public override bool[] FiltImpl(bool[] toggles)
        {
            return internalFilter.FiltArmOnlyDisplay(toggles);
        }


        public override void FiltImpl(IList<Toggle> toggles)
        {
            internalFilter.FiltArmOnly(toggles);
        }
    }
}
