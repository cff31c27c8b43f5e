/*
 * Passes toggles through unchanged: the array comes back as given and the Toggle list is left
 * alone, so only child filters act.
 */
using UI.Pad.Swing;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI.Pad.Settings
{
    public class CaptureSettingFilter : AbstractSettingFilter
    {
        public CaptureSettingFilter()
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
