/*
 * Sets the training setting flags in place and returns the same array. Indices 0–17 are switched
 * on and all others off. In Play state, indices 25–43 are also switched on for the train action
 * states found in the model. Toggle lists go to EnableTrainToggle.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.UI;
using Client.Utils;
using Com.Torvafen.ZalroVexPro.Model;
using zalroVex.UI.Pad;

namespace UI.Pad.Settings
{
    public class TrainSettingFilter : AbstractSettingFilter
    {

        public override bool[] FiltImpl(bool[] toggles)
        {

            if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == zalroVex.UI.Pad.PlayerTrainState.Play)
            {
                for (int i = 0; i < toggles.Length; i++)
                {
                    if (i >= 0 && i < 18)
                    {
                        toggles[i] = true;
                    }
                    else
                    {
                        toggles[i] = false;
                    }
                }
                // Index i maps to TrainObjectState i − 25, so index 25 is state 0 and index 43 is
                // state 18. In Play state the array therefore needs at least 44 entries.
                for (int i = 25; i <= 43; i++)
                {
                    if (MonoSingleton<MainUIContext>.Instance.TrainActionModel.Contains((TrainObjectState)(i - 25)))
                    {
                        toggles[i] = true;
                        // With group state 0, only the first matching action is switched on. For
                        // example, if states 2 and 5 are both present, only index 27 turns on.
                        if (TrainActionView.CurrentTrainGroupState == 0) break;
                    }
                }

            }
            else
            {
                for (int i = 0; i < toggles.Length; i++)
                {
                    if (i >= 0 && i < 18)
                    {
                        toggles[i] = true;
                    }
                    else
                    {
                        toggles[i] = false;
                    }
                }
            }
            return toggles;
        }

        public override void FiltImpl(IList<Toggle> toggles)
        {
            internalFilter.EnableTrainToggle(toggles);
        }
    }
}
