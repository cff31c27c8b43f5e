/*
 * Spine-only setting filter: the bool overload returns the result of
 * internalFilter.FiltSpineOnlyDisplay, and the Toggle overload passes the toggles to FiltSpine.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UI.Pad.Settings
{
    public class SpineBodySettingFilter : AbstractSettingFilter
    {
        public override bool[] FiltImpl(bool[] toggles)
        {
            return internalFilter.FiltSpineOnlyDisplay(toggles);
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
            internalFilter.FiltSpine(toggles);
        }
    }
}
