/*
 * Colours a channel button and forwards its clicks to the backup wizard controller. Start looks up
 * the button's Channel in sensorChannels and keeps its position, which picks the matching entry of
 * the parallel sensorColors array. SetStatusActive shows that colour when the button is active and
 * grey otherwise.
 */
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
public class ChannelStatusButton : MonoBehaviour
{
        /// <summary>
        /// Parallel to sensorColors. A Channel not listed falls back to index 0, which is green.
        /// </summary>
        private static readonly EnumSenserChannel[] sensorChannels = new EnumSenserChannel[]
        {
                EnumSenserChannel.C_2482,
                EnumSenserChannel.C_2402,
                EnumSenserChannel.C_2448,
                EnumSenserChannel.C_2475,
                EnumSenserChannel.C_2470
        };
        private static readonly Color[] sensorColors = new Color[]
        {
                new Color(0f, 1f, 0f),
                new Color(0f, 0f, 1f),
                new Color(1f, 0.92156863f, 0.015686275f),
                new Color(0.50980395f, 0f, 0.50980395f),
                Color.white
        };
        public EnumSenserChannel Channel;
        public Image Status;
        public Text ChannelName;
        private int ColorIdx;
        /// <summary>
        /// Until this runs, ColorIdx is 0, so an earlier SetStatusActive(true) shows green.
        /// </summary>
        private void Start()
        {
                this.ColorIdx = 0;
                checked
                {
                        for (int i = 0; i < ChannelStatusButton.sensorChannels.Length; i++)
                        {
                                if (ChannelStatusButton.sensorChannels[i] == this.Channel)
                                {
                                        this.ColorIdx = i;
                                        break;
                                }
                        }
                }
        }

        public void SetStatusActive(bool active)
        {
                if (active)
                {
                        this.Status.color = ChannelStatusButton.sensorColors[this.ColorIdx];
                }
                else
                {
                        this.Status.color = Color.grey;
                }
        }

        public void onButtonClicked()
        {
                 // The controller acts on the channel only during its ChooseChannel step.
                 MonoSingleton<BackupSensorStepsController>.Instance.SetChannel(this.Channel);
        }
}
