/*
 * Upper-body swing setting filter: the bool overload returns the result of
 * internalFilter.FiltUpperBodyDisplay, and the Toggle overload passes the toggles to
 * FiltUpperBody.
 */
using System.Collections.Generic;
using UnityEngine.UI;

namespace UI.Pad.Settings
{
    public class SwingUpperBodySettingFilter : AbstractSettingFilter
    {
        public override bool[] FiltImpl(bool[] toggles)
        {
            return internalFilter.FiltUpperBodyDisplay(toggles);
        }


        public override void FiltImpl(IList<Toggle> toggles)
        {
            internalFilter.FiltUpperBody(toggles);
        }
    }
}
