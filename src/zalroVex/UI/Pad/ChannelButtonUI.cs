/*
 * Shows and changes the sensor radio channel through a dropdown. Message events mark the channel
 * as changed, and the next Update calls RefreshChannelIconAndText. That method reads
 * SenserManager's current channel into the icon colour, the label and the dropdown index. A user
 * pick goes through OnDropdownChange to one of five OnClickChannel methods, each asking
 * SenserManager for a frequency. Page, player-state and train-state events decide whether the
 * dropdown can be clicked. Clicking it recolours the open list and may show a prompt.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System;

using System.Collections.Generic;
using Client.Utils;

namespace zalroVex.UI.Pad
{

    public class ChannelButtonUI : MonoBehaviour
    {

        public Image ChannelIcon;
        public Text ChannelText;
        public Image cloneImage1;
        public Dropdown dropdown;


        void Start()
        {
            // Each listener added here is removed in OnDestroy with the same event name and
            // handler; the two lists must stay matched.
            Messenger.AddListener("m_evt_senser_channel_changed", OnSenerChannelChange);
            Messenger.AddListener("m_ui_evt_mainui_current_page_changed", OnSomeChange);
            Messenger<People>.AddListener("m_evt_people_current_playerstate_change", OnPeopleStateChange);
            Messenger.AddListener("m_evt_people_current_playertrainstate_change", OnSomeChange);
            // The flag is cleared before InitialDropItem and only set again when already
            // connected. The first Update then shows the live channel instead of the "None"
            // caption.
            hasSenserChannelChanged = false;
            InitialDropItem();
            if (MonoSingleton<SenserManager>.Instance.currentConnectionStatus == EnumConnectionStatus.Connect)
            {
                hasSenserChannelChanged = true;
            }
        }
        void OnDestroy()
        {
            // Removes exactly the handlers added in Start.
            Messenger.RemoveListener("m_evt_senser_channel_changed", OnSenerChannelChange);
            Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", OnSomeChange);
            Messenger<People>.RemoveListener("m_evt_people_current_playerstate_change", OnPeopleStateChange);
            Messenger.RemoveListener("m_evt_people_current_playertrainstate_change", OnSomeChange);
        }
        public void OnClickChannel1()
        {
            Debug.LogError("OnClickChannel1");
            OnClickCloseChannelUI();
            // Dropdown index 4 leads here, matching "Channel 1" and green in
            // RefreshChannelIconAndText.
            MonoSingleton<SenserManager>.Instance.SetSensorFrequency(EnumSenserChannel.C_2482);
        }
        public void OnClickChannel2()
        {
            Debug.LogError("OnClickChannel2");
            OnClickCloseChannelUI();
            MonoSingleton<SenserManager>.Instance.SetSensorFrequency(EnumSenserChannel.C_2402);
        }
        public void OnClickChannel3()
        {
            Debug.LogError("OnClickChannel3");
            OnClickCloseChannelUI();
            MonoSingleton<SenserManager>.Instance.SetSensorFrequency(EnumSenserChannel.C_2448);
        }
        public void OnClickChannel4()
        {
            Debug.LogError("OnClickChannel4");
            OnClickCloseChannelUI();
            MonoSingleton<SenserManager>.Instance.SetSensorFrequency(EnumSenserChannel.C_2475);
        }
        public void OnClickChannel5()
        {
            Debug.LogError("OnClickChannel5");
            OnClickCloseChannelUI();
            MonoSingleton<SenserManager>.Instance.SetSensorFrequency(EnumSenserChannel.C_2470);
        }

        /// <summary>
        /// Used as the prompt's cancel callback. Since this is an iterator, dropdown.Hide only runs
        /// once the returned enumerator is first advanced, not when the method is called.
        /// </summary>
        public IEnumerator OnClickCancelChangeChanel(System.Object o)
        {
            dropdown.Hide();
            yield break;
        }
        #region dropdown
        public void OnDropdownChange()
        {
            // RefreshChannelIconAndText runs while this flag is still true and writes
            // dropdown.value. Any value-change event raised by those writes returns here, so it
            // does not send a new frequency to the sensor.
            if (hasSenserChannelChanged)
            {
                return;
            }
            // Options are listed in reverse, so index 0 is Channel 5 (C_2470) and index 4 is
            // Channel 1 (C_2482). For example, picking index 1 calls OnClickChannel4 and sets
            // C_2475.
            switch (dropdown.value)
            {
                case 4:
                    OnClickChannel1();
                    break;
                case 3:
                    OnClickChannel2();
                    break;
                case 2:
                    OnClickChannel3();
                    break;
                case 1:
                    OnClickChannel4();
                    break;
                case 0:
                    OnClickChannel5();
                    break;
                default:
                    break;
            }
        }
        public void OnClickOpenChannelUI()
        { 
         
        }

        public void OnClickCloseChannelUI()
        { 
        
        }

        bool hasSenserChannelChanged;
        void Update()
        {
            // Deferred refresh: events only set the flag, and the UI is updated once per frame,
            // however many events arrived.
            if (hasSenserChannelChanged)
            {
                this.RefreshChannelIconAndText();
                hasSenserChannelChanged = false;
            }
        }

        void OnSenerChannelChange()
        {
            hasSenserChannelChanged = true;
        }
        void OnPeopleStateChange(People people)
        {
            // Only the main person's state changes affect the dropdown.
            if(people.IsMain)
                OnSomeChange();

        }
        void OnSomeChange()
        {
            // On the Swing page, the dropdown is locked while the first listed person is recording
            // or training is in Play state. On any other page it is always enabled.
            if (Client.Utils.MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0] != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].playerState == PlayerState.Recording)
                {
                    dropdown.interactable = false;
                    // Removing the click handler as well means a click on the locked dropdown does
                    // not recolour items or show the prompt.
                    EventTriggerListener.Get(dropdown.gameObject).onClick -= OnClikDropDown;
                    return;
                }
                else if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
                {
                    dropdown.interactable = false;
                    EventTriggerListener.Get(dropdown.gameObject).onClick -= OnClikDropDown;
                    return;

                }
            }
            dropdown.interactable = true;
            // Plain assignment replaces any other click handlers on this object, rather than
            // adding to them.
            EventTriggerListener.Get(dropdown.gameObject).onClick = OnClikDropDown;
        }
        /// <summary>
        /// Maps the sensor's current channel to label, icon colour and dropdown index. An unmatched
        /// channel leaves the text empty and the colour clear.
        /// </summary>
        public void RefreshChannelIconAndText()
        {
            EnumSenserChannel currentChannel = MonoSingleton<SenserManager>.Instance.currentSenserChannel;
            string channelText = string.Empty;
            Color channelColor = Color.clear;
            if (currentChannel == EnumSenserChannel.C_2482)
            {
                channelText = "Channel 1";
                channelColor = Color.green;
                if (dropdown.value != 4)
                {
                    dropdown.value = 4;
                }
            }
            else
                if (currentChannel == EnumSenserChannel.C_2402)
                {
                    channelText = "Channel 2";
                    channelColor = Color.blue;
                    if (dropdown.value != 3)
                    {
                        dropdown.value = 3;
                    }
                }
                else
                    if (currentChannel == EnumSenserChannel.C_2448)
                    {
                        channelText = "Channel 3";
                        channelColor = Color.yellow;
                        if (dropdown.value != 2)
                        {
                            dropdown.value = 2;
                        } 
                    }
                    else
                        if (currentChannel == EnumSenserChannel.C_2475)
                        {
                            channelText = "Channel 4";
                            channelColor = new Color(0.5294118f, 0.12444445f, 0.5422222f, 1f);
                            if (dropdown.value != 1)
                            {
                                dropdown.value = 1;
                            }
                        }
                        else
                            if (currentChannel == EnumSenserChannel.C_2470)
                            {
                                channelText = "Channel 5";
                                channelColor = Color.white;
                                if (dropdown.value != 0)
                                {
                                    dropdown.value = 0;
                                }
                            }
                            else
                                if (currentChannel == EnumSenserChannel.C_UNKNOW)
                                {
                                    channelText = "none";
                                    // A light grey for the unknown channel.
                                    channelColor = new Color32(197, 197, 197, 255);
                                    // An unknown channel keeps the selection index and shows "None" in the caption.
                                    if (dropdown.value != -1)
                                    {
                                        dropdown.captionText.text = "None";
                                    }
                                }

            // Skipped for the unknown channel, because refreshing the shown value would overwrite
            // the "None" caption with the selected option's text.
            if (currentChannel != EnumSenserChannel.C_UNKNOW)
            {
                dropdown.RefreshShownValue();
            }
            // SetSpriteColor and SetChannelText skip their update when the matching UI field is
            // unassigned.
            this.SetSpriteColor(channelColor);
            this.SetChannelText(channelText);
        }

        public void SetSpriteColor(Color _color)
        {
            if (this.ChannelIcon != null)
            {
                this.ChannelIcon.color = _color;
            }
        }
        public void SetChannelText(string _text)
        {
            if (this.ChannelText != null)
            {
                this.ChannelText.text = _text;
            }
        }

        /// <summary>
        /// 选择通道菜单事件设置
        /// </summary>
        public void InitialDropItem()
        {
            List<Dropdown.OptionData> strlist = new List<Dropdown.OptionData>();
            // Options are added from Channel 5 down to Channel 1, which fixes the index mapping in
            // OnDropdownChange and RefreshChannelIconAndText. Only the first option carries
            // cloneImage1's sprite.
            strlist.Add(new Dropdown.OptionData(Client.Language.LanguageCommon.GetValue("SenserStatusUI.Channel5", "Error Language!"), cloneImage1.sprite));
            strlist.Add(new Dropdown.OptionData(Client.Language.LanguageCommon.GetValue("SenserStatusUI.Channel4", "Error Language!")));
            strlist.Add(new Dropdown.OptionData(Client.Language.LanguageCommon.GetValue("SenserStatusUI.Channel3", "Error Language!")));
            strlist.Add(new Dropdown.OptionData(Client.Language.LanguageCommon.GetValue("SenserStatusUI.Channel2", "Error Language!")));
            strlist.Add(new Dropdown.OptionData(Client.Language.LanguageCommon.GetValue("SenserStatusUI.Channel1", "Error Language!")));
            dropdown.options = strlist;
            // Stays until the first refresh with a known channel replaces it.
            dropdown.captionText.text = "None";
            EventTriggerListener.Get(dropdown.gameObject).onClick = OnClikDropDown;
        }

        public void OnClikDropDown(GameObject go)
        {
            // Any exception while recolouring the list is swallowed, so the permission check below
            // still runs.
            try
            {
                ChangeColor(go);
            }
            catch (Exception)
            {

            }
            // When the player configuration check for 5054 fails, prompt 5054 is shown, and its
            // cancel button closes the open dropdown list.
            if (!PlayerConfig.getOperate(1, 5054))
            {
                Singleton<PromptManager>.Instance.ShowPrompt(5054, null, new PromptManager.OnMessageBoxButtonClick(OnClickCancelChangeChanel), null, new object[0]);
            }
        }

        public void ChangeColor(GameObject go)
        {

            // The list child exists only while the dropdown is open. If it is absent, nothing is
            // coloured.
            Transform tr = go.transform.FindChild("Dropdown List");
            Color color = new Color();
            int i = 0;
            if (tr != null)
            {
                Transform trs = tr.GetComponent<ScrollRect>().content;
                if (trs != null)
                {
                    foreach (Transform transform in trs)
                    {
                        // Inactive children are skipped and don't advance the count. The colours
                        // then run white, purple, yellow, blue, green for indexes 0 to 4, matching
                        // Channel 5 to Channel 1.
                        if (transform.gameObject.activeInHierarchy)
                        {
                            if (i == 0)
                            {
                                color = Color.white;
                            }
                            else if (i == 1)
                            {
                                color = new Color(0.51f, 0f, 0.51f);
                            }
                            else if (i == 2)
                            {
                                color = Color.yellow;
                            }
                            else if (i == 3)
                            {
                                color = Color.blue;
                            }
                            else if (i == 4)
                            {
                                color = Color.green;
                            }
                            // From the sixth active item on, none of the branches match, so it
                            // keeps the last colour set.
                            i++;
                            transform.gameObject.GetComponent<Toggle>().targetGraphic.color = color;
                        }
                    }
                }
            }
        }
        #endregion
    }
}
