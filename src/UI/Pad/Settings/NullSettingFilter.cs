/*
 * Makes no change at all: the bool array is returned as given and a Toggle list is untouched.
 * Child filters still run.
 */
using UI.Pad.Swing;
using UnityEngine.UI;
using System.Collections.Generic;

namespace UI.Pad.Settings
{
    public class NullSettingFilter : AbstractSettingFilter
    {

        public NullSettingFilter()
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
