/*
 * Runs a training-setup panel. The user picks a class (Rotation, Tilt, Angle or Group), then a
 * body object or a group of objects, and a swing position; the panel builds one range-input row
 * per chosen object from the train config table and registers each range with the shared
 * TrainActionModel. The current class, object, group and position live in static fields, so the
 * selection is shared by every instance, and CheckDatAvalidity copies the row's threshold strings
 * into further statics. Awake caches the condition panel's home position and then calls Init;
 * Start subscribes to train-state and page-change messages, and OnDestroy removes those
 * subscriptions. While the train state is Play, every control is locked and tinted gray; otherwise
 * the skin colors come back and either Init or the model-type filter runs. Each button handler
 * updates the static selection, refreshes the highlight backgrounds, rebuilds the input rows and
 * notifies Circle.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Com.Torvafen.ZalroVexPro.Model;
using Client;
using Client.Skin;
using Client.Utils;
using Client.Language;
using Client.TableConversion;
using zalroVex.Data;

namespace zalroVex.UI.Pad
{
    /// <summary>
    /// Unity component for the panel. Most of its public references are dereferenced without null
    /// checks, such as the toggle arrays and the sign toggles, so they must be assigned in the
    /// inspector before the first Awake.
    /// </summary>
    public class TrainActionView : MonoBehaviour
    {        

        /// <summary>
        /// Section roots that SetClassButtonVis shows or hides. Outside Group, exactly one of
        /// rotation, tilt and angle is active. In Group all three are hidden and the priority
        /// section is shown instead.
        /// </summary>
        public UnityEngine.Transform trainRotation;
        public UnityEngine.Transform trainTilt;
        public UnityEngine.Transform trainAngle;
        public UnityEngine.Transform trainPriority;
        /// <summary>
        /// Object, condition and voice sections are active in every class layout SetClassButtonVis
        /// produces. trainCondition is also moved vertically by AdjustConditionAndVoicePos.
        /// </summary>
        public UnityEngine.Transform trainObject;
        public UnityEngine.Transform trainCondition;
        public UnityEngine.Transform trainVoice;

        /// <summary>
        /// Four parallel arrays for the class buttons, indexed by the integer value of
        /// TrainClassState. Loops take their bound from one array and index the others with it, so
        /// all four must have the same length and the same order as the enum.
        /// </summary>
        public UnityEngine.UI.Toggle[] toggleClassesArray = new UnityEngine.UI.Toggle[4];
        /// <summary>
        /// Gray background that receives the disabled palette when the panel is grayed out, and
        /// gets its skin color back through TrainUISkinColor and TrainUIOutlineColor when it is
        /// not.
        /// </summary>
        public UnityEngine.UI.Image[] toggleClassesBgGrayArray = new UnityEngine.UI.Image[4];
        /// <summary>
        /// Highlight background; SetClassButtonVis activates only the one for the current class.
        /// </summary>
        public UnityEngine.UI.Image[] toggleClassesBgArray = new UnityEngine.UI.Image[4];
        public UnityEngine.UI.Text[] toggleClassesLabelArray = new UnityEngine.UI.Text[4];

        /// <summary>
        /// Parallel arrays for the object buttons. Single objects use the index
        /// (int)TrainObjectState and groups use 18 plus the group's integer value, so one highlight
        /// array covers both kinds of choice.
        /// </summary>
        public UnityEngine.UI.Toggle[] toggleObjectsArray = new UnityEngine.UI.Toggle[19];
        public UnityEngine.UI.Image[] toggleObjectsBgGrayArray = new UnityEngine.UI.Image[19];
        public UnityEngine.UI.Image[] toggleObjectsBgArray = new UnityEngine.UI.Image[19];
        public UnityEngine.UI.Text[] toggleObjectsLabelArray = new UnityEngine.UI.Text[19];

        /// <summary>
        /// Static, so the current class is shared by every instance and readable without a
        /// reference to this view. Init and ClearAll put it back to Rotation.
        /// </summary>
        public static TrainClassState CurrentTrainClassState;
        /// <summary>
        /// The single object being trained. It is None whenever a group is chosen, because the
        /// group handlers and Clear set it that way.
        /// </summary>
        public static TrainObjectState CurrentTrainObjectState;
        /// <summary>
        /// The group being trained. Every single-object handler sets it to None, so a single object
        /// and a group are never both chosen through these handlers.
        /// </summary>
        public static TrainGroupState CurrentTrainGroupState;
        /// <summary>
        /// Amount in local units by which the condition section drops when the class is Tilt. For
        /// example, a cached home y of -120 becomes -175.
        /// </summary>
        private const int delatHeight = 55;
        /// <summary>
        /// Captured once in Awake before any shift is applied, so every later adjustment starts
        /// from the original position rather than piling up offsets.
        /// </summary>
        private UnityEngine.Vector3 trainConditionPos;
        private UnityEngine.Vector3 trainVoicePos;

        /// <summary>
        /// Position selector. OnClickPositionDropList maps option index 0, 1 and 2 to Address,
        /// Backswing and Impact, and Start overwrites those three labels with localized text.
        /// </summary>
        public UnityEngine.UI.Dropdown dropDownPosition;
        public UnityEngine.UI.Text dropDownText;
        public UnityEngine.UI.Image dropDownArrowBg;
        public UnityEngine.UI.Image dropDownArrow;
        /// <summary>
        /// Part of the config table key, so changing it makes the input rows rebuild with different
        /// min and max values.
        /// </summary>
        public static TrainPositionState CurrentPositionState;

        /// <summary>
        /// Parent under which the input-row prefabs are instantiated; Common.ClearChildren empties
        /// it each time the rows are rebuilt.
        /// </summary>
        public UnityEngine.Transform sectionInputitemsGrid;
        /// <summary>
        /// Rows by object, rebuilt together with the grid's children and the model's ranges so all
        /// three stay in step. Add throws if a key repeats, and each group list in
        /// SetGroupInputData names two different objects.
        /// </summary>
        public Dictionary<TrainObjectState, TrainSectionInputItem> sectionInputItems = new Dictionary<TrainObjectState, TrainSectionInputItem>();

        public InputField minInputField;
        public Text minText;
        /// <summary>
        /// Sign toggle and text for the lower bound. The sign methods show or hide the toggle and
        /// set its text to a one-letter direction code whose color depends on the object kind.
        /// </summary>
        public Toggle minSignToggle;
        public Image minSignBg;
        public Text minSignText;

        public InputField maxInputField;
        public Text maxText;
        /// <summary>
        /// Upper-bound counterpart of the min sign controls, driven by the same methods with the
        /// max value.
        /// </summary>
        public Toggle maxSignToggle;
        public Image maxSignBg;
        public Text maxSignText;

        /// <summary>
        /// Voice toggle plus its two backgrounds. OnVolumeToggleChange shows exactly one of the
        /// two, and SetVoiceSkinGrayed dims both.
        /// </summary>
        public Toggle voiceToggle;
        public Image voiceBg;
        public Image voicecheckBg;                           

        /// <summary>
        /// Runs before Start. The cached position must be read here, before Init, because Init
        /// calls AdjustConditionAndVoicePos, which would otherwise apply a zero home position.
        /// </summary>
        private void Awake()
        {
            // Without a RectTransform, the cached position stays Vector3.zero;
            // AdjustConditionAndVoicePos checks for the same component and then does nothing.
            if (trainCondition.GetComponent<RectTransform>() != null)
            {
                trainConditionPos = trainCondition.GetComponent<RectTransform>().localPosition;
            }

            // Puts the panel into its default selection: Rotation class, no object, Address
            // position, and no input rows.
            Init();
        }

        /// <summary>
        /// Subscribes to the messages that lock or reset the panel; OnDestroy removes exactly these
        /// two handlers.
        /// </summary>
        private void Start()
        {
            Messenger.AddListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);
            Messenger.AddListener("m_ui_evt_mainui_current_page_changed", OnPageChange);

            // init language
            dropDownPosition.options[0].text = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Address", "Error Language!");
            dropDownPosition.options[1].text = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_TopofBackswing", "Error Language!");
            dropDownPosition.options[2].text = LocalLanguage.instance.GetValue("KeyGraphUI.GraphTitle_Impact", "Error Language!");
        }

        /// <summary>
        /// Unsubscribes so that the messenger does not call handlers on a destroyed component.
        /// </summary>
        private void OnDestroy()
        {
            Messenger.RemoveListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);
            Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", OnPageChange);
        }

        /// <summary>
        /// Opens the on-screen keyboard for the given object through KeyBoardManager, with true as
        /// the first argument.
        /// </summary>
        private void SelectInput(GameObject obj)
        {
            KeyBoardManager.instance.callKeyBoardBtn(true, obj);
        }

        /// <summary>
        /// Enables or disables a single object button. Enabling hands the colors back to the skin
        /// components that are present; disabling writes fixed disabled colors. The Normal skin
        /// uses the dark palette and any other skin uses the light one.
        /// </summary>
        private void SetObjectAvailable(int index, bool bAvailable)
        {
            if (bAvailable)
            {
                //active
                toggleObjectsArray[index].interactable = true;
                // Each skin component is optional; a button that lacks one simply keeps its
                // current color for that part.
                if (toggleObjectsBgGrayArray[index].GetComponent<TrainUIOutlineColor>() != null)
                {
                    toggleObjectsBgGrayArray[index].GetComponent<TrainUIOutlineColor>().SetColor();
                }
                if (toggleObjectsBgGrayArray[index].GetComponent<TrainUISkinColor>() != null)
                {
                    toggleObjectsBgGrayArray[index].GetComponent<TrainUISkinColor>().SetColor();
                }
                if (toggleObjectsLabelArray[index].GetComponent<TrainUISkinColor>() != null)
                {
                    toggleObjectsLabelArray[index].GetComponent<TrainUISkinColor>().SetColor();
                }
            }
            else
            {
                //disable
                toggleObjectsArray[index].interactable = false;
                // The disabled palette depends on the current skin, so graying has to be applied
                // again after a skin change.
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    toggleObjectsBgGrayArray[index].color = TrainColorSettings.darkDisableBgGrayColor;
                    toggleObjectsLabelArray[index].color = TrainColorSettings.darkDisableTextColor;
                    if (toggleObjectsBgGrayArray[index].GetComponent<Outline>() != null)
                    {
                        toggleObjectsBgGrayArray[index].GetComponent<Outline>().effectColor = TrainColorSettings.darkDisableOutlineColor;
                    }
                }
                else
                {
                    for (int i = 0; i < toggleObjectsBgGrayArray.Length; i++)
                    {
                        toggleObjectsBgGrayArray[index].color = TrainColorSettings.lightDisableBgGrayColor;
                        toggleObjectsLabelArray[index].color = TrainColorSettings.lightDisableTextColor;
                        if (toggleObjectsBgGrayArray[index].GetComponent<Outline>() != null)
                        {
                            toggleObjectsBgGrayArray[index].GetComponent<Outline>().effectColor = TrainColorSettings.lightDisableOutlineColor;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Filters nest: FilterSpineOnly calls FilterArmOnly, which calls FilterUpperBody, which
        /// calls FilterFullBody. Each level first re-enables the full-body set and then disables
        /// more, so the order of the calls matters. The upper-body filter removes indices 0, 1, 17
        /// and 18.
        /// </summary>
        private void FilterUpperBody()
        {
            FilterFullBody();

            SetObjectAvailable(0, false);
            SetObjectAvailable(1, false);
            SetObjectAvailable(17, false);
            SetObjectAvailable(18, false);
        }

        /// <summary>
        /// Starts from the arm filter and then also disables 13 through 16 and 22. The 14 and 15
        /// that FilterArmOnly re-enabled end up disabled here.
        /// </summary>
        private void FilterSpineOnly()
        {
            FilterArmOnly();

            SetObjectAvailable(13, false);
            SetObjectAvailable(14, false);
            SetObjectAvailable(15, false);
            SetObjectAvailable(16, false);
            SetObjectAvailable(22, false);
        }

        /// <summary>
        /// Builds on the upper-body filter, disables 3, 5 and 12, and sets 14, 15 and 16 according
        /// to the grasp setting read from the applied user's base info.
        /// </summary>
        private void FilterArmOnly()
        {
            FilterUpperBody();

            SetObjectAvailable(3, false);
            SetObjectAvailable(5, false);
            SetObjectAvailable(12, false);

            bool bLeadHandler = Singleton<DataManager>.Instance.CurrentApplyUser.userBaseInfo.grasp_ClubeStyle;

            if (bLeadHandler)
            {
                SetObjectAvailable(14, true);
                SetObjectAvailable(15, true);
                SetObjectAvailable(16, false);
            }
            else
            {
                SetObjectAvailable(14, true);
                SetObjectAvailable(15, true);
                SetObjectAvailable(16, false);
            }
        }

        /// <summary>
        /// Enables the full-body set. Indices outside this list (2, 4, 6 to 11, 13, 15) are never
        /// touched by any filter and keep whatever interactable state they had, for example true
        /// after SetUIInteractable(true).
        /// </summary>
        private void FilterFullBody()
        {
            SetObjectAvailable(0, true);
            SetObjectAvailable(1, true);
            SetObjectAvailable(3, true);
            SetObjectAvailable(5, true);
            SetObjectAvailable(12, true);
            SetObjectAvailable(14, true);
            SetObjectAvailable(16, true);
            SetObjectAvailable(17, true);
            SetObjectAvailable(18, true);
            SetObjectAvailable(19, true);
            SetObjectAvailable(20, true);
            SetObjectAvailable(21, true);
            SetObjectAvailable(22, true);
        }

        /// <summary>
        /// Any main-UI page change drops the selection and returns to the Rotation class, through
        /// ClearAll.
        /// </summary>
        public void OnPageChange()
        {
            ClearAll();
        }

        /// <summary>
        /// Play locks the panel and grays it, keeping the current selection in its normal colors.
        /// Any other state unlocks the panel and restores the skin colors. Enable then rebuilds
        /// everything through Init, while other states keep the selection and only reapply the
        /// model filter.
        /// </summary>
        public void OnTrainStateChange()
        {
            if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Play)
            {
                SetUIInteractable(false);
                SetUISkinGrayed(true);
            }
            else
            {
                // SetUIInteractable(true) turns every object button on. The FilterObject call
                // below, directly or through Init, is what turns the unavailable ones back off, so
                // it must run afterwards.
                SetUIInteractable(true);
                SetUISkinGrayed(false);

                if (MonoSingleton<MainUIContext>.Instance.PlayerTrainState == PlayerTrainState.Enable)
                {
                    Init();
                }
                else
                {
                    FilterObject();
                }
            }
            // Reset on every train-state change, whichever branch ran.
            isOutRange = false;
        }

        /// <summary>
        /// Sets interactable on the class and object toggles, the position dropdown, every input
        /// row and the voice toggle. The min and max sign toggles on this view are not included.
        /// </summary>
        private void SetUIInteractable(bool state)
        {
            for (int i = 0; i < toggleClassesArray.Length; i++)
            {
                toggleClassesArray[i].interactable = state;
            }
            for (int i = 0; i < toggleObjectsArray.Length; i++)
            {
                toggleObjectsArray[i].interactable = state;
            }
            dropDownPosition.interactable = state;
            foreach (KeyValuePair<TrainObjectState, TrainSectionInputItem> kvp in sectionInputItems)
            {
                kvp.Value.SetUIInteractable(state);
            }
            voiceToggle.interactable = state;
        }

        /// <summary>
        /// When graying, every class button except the current one gets disabled background and
        /// text colors, so the locked choice stays visible, while the outline is grayed on all of
        /// them. When un-graying, the skin components on each part reapply their colors.
        /// </summary>
        private void SetClassSkinGrayed(bool isGray)
        {
            if (isGray)
            {
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    for (int i = 0; i < toggleClassesBgGrayArray.Length; i++)
                    {
                        // The index is cast to the enum for the comparison, so the button order in
                        // the arrays has to follow TrainClassState's integer values.
                        if (CurrentTrainClassState == (TrainClassState)i)
                        {

                        }
                        else
                        {
                            toggleClassesBgGrayArray[i].color = TrainColorSettings.darkDisableBgGrayColor;
                            toggleClassesLabelArray[i].color = TrainColorSettings.darkDisableTextColor;
                        }

                        // The outline is grayed even on the current class's button, unlike its
                        // background and label.
                        if (toggleClassesBgGrayArray[i].GetComponent<Outline>() != null)
                        {
                            toggleClassesBgGrayArray[i].GetComponent<Outline>().effectColor = TrainColorSettings.darkDisableOutlineColor;
                        }
                    }
                }
                else
                {
                    for (int i = 0; i < toggleClassesBgGrayArray.Length; i++)
                    {
                        if (CurrentTrainClassState == (TrainClassState)i)
                        {

                        }
                        else
                        {
                            toggleClassesBgGrayArray[i].color = TrainColorSettings.lightDisableBgGrayColor;
                            toggleClassesLabelArray[i].color = TrainColorSettings.lightDisableTextColor;
                        }

                        if (toggleClassesBgGrayArray[i].GetComponent<Outline>() != null)
                        {
                            toggleClassesBgGrayArray[i].GetComponent<Outline>().effectColor = TrainColorSettings.lightDisableOutlineColor;
                        }
                    }
                }
            }
            else
            {
                // The restore path relies entirely on TrainUISkinColor and TrainUIOutlineColor; a
                // part without them keeps its gray color.
                for (int i = 0; i < toggleClassesBgGrayArray.Length; i++)
                {
                    if (toggleClassesBgGrayArray[i].GetComponent<TrainUISkinColor>() != null)
                    {
                        toggleClassesBgGrayArray[i].GetComponent<TrainUISkinColor>().SetColor();
                    }

                    if (toggleClassesLabelArray[i].GetComponent<TrainUISkinColor>() != null)
                    {
                        toggleClassesLabelArray[i].GetComponent<TrainUISkinColor>().SetColor();
                    }

                    if (toggleClassesBgGrayArray[i].GetComponent<TrainUIOutlineColor>() != null)
                    {
                        toggleClassesBgGrayArray[i].GetComponent<TrainUIOutlineColor>().SetColor();
                    }
                }
            }
        }

        /// <summary>
        /// Grays every object button except the one for the current choice. Outside the Group class
        /// that is index (int)CurrentTrainObjectState; in the Group class it is 18 plus the group
        /// value, and with no group chosen every button is grayed. For example, in Group with a
        /// group value of 2, only index 20 keeps its colors.
        /// </summary>
        private void SetObjectSkinGrayed(bool isGray)
        {
            if (isGray)
            {
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    for (int i = 0; i < toggleObjectsBgGrayArray.Length; i++)
                    {
                        // True only for the button of the chosen group: Group class, a group
                        // actually chosen, and the index equal to 18 plus the group value.
                        bool bGroupCondition = (CurrentTrainClassState == TrainClassState.Group) && (CurrentTrainGroupState != TrainGroupState.None)
                            && ((int)CurrentTrainGroupState + 18 == i);

                        if (CurrentTrainClassState != TrainClassState.Group)
                        {
                            if (CurrentTrainObjectState == (TrainObjectState)i)
                            {

                            }
                            else
                            {
                                toggleObjectsBgGrayArray[i].color = TrainColorSettings.darkDisableBgGrayColor;
                                toggleObjectsLabelArray[i].color = TrainColorSettings.darkDisableTextColor;
                            }
                        }
                        else
                        {
                            if (bGroupCondition)
                            {

                            }
                            else
                            {
                                toggleObjectsBgGrayArray[i].color = TrainColorSettings.darkDisableBgGrayColor;
                                toggleObjectsLabelArray[i].color = TrainColorSettings.darkDisableTextColor;
                            }

                        }

                        // As with the class buttons, the outline is grayed on every object button,
                        // including the kept one.
                        if (toggleObjectsBgGrayArray[i].GetComponent<Outline>() != null)
                        {
                            toggleObjectsBgGrayArray[i].GetComponent<Outline>().effectColor = TrainColorSettings.darkDisableOutlineColor;
                        }                        
                    }
                }
                else
                {
                    for (int i = 0; i < toggleObjectsBgGrayArray.Length; i++)
                    {
                        bool bGroupCondition = (CurrentTrainClassState == TrainClassState.Group) && (CurrentTrainGroupState != TrainGroupState.None)
                            && ((int)CurrentTrainGroupState + 18 == i);

                        if (CurrentTrainClassState != TrainClassState.Group)
                        {
                            if (CurrentTrainObjectState == (TrainObjectState)i)
                            {

                            }
                            else
                            {
                                toggleObjectsBgGrayArray[i].color = TrainColorSettings.lightDisableBgGrayColor;
                                toggleObjectsLabelArray[i].color = TrainColorSettings.lightDisableTextColor;
                            }
                        }
                        else
                        {
                            if (bGroupCondition)
                            {

                            }
                            else
                            {
                                toggleObjectsBgGrayArray[i].color = TrainColorSettings.lightDisableBgGrayColor;
                                toggleObjectsLabelArray[i].color = TrainColorSettings.lightDisableTextColor;
                            }                            
                        }

                        if (toggleObjectsBgGrayArray[i].GetComponent<Outline>() != null)
                        {
                            toggleObjectsBgGrayArray[i].GetComponent<Outline>().effectColor = TrainColorSettings.lightDisableOutlineColor;
                        }                        
                    }
                }
            }
            else
            {
                // Un-graying hands each part back to its skin components, in the same order used
                // by SetObjectAvailable.
                for (int i = 0; i < toggleObjectsBgGrayArray.Length; i++)
                {
                    if (toggleObjectsBgGrayArray[i].GetComponent<TrainUIOutlineColor>() != null)
                    {
                        toggleObjectsBgGrayArray[i].GetComponent<TrainUIOutlineColor>().SetColor();
                    }

                    if (toggleObjectsBgGrayArray[i].GetComponent<TrainUISkinColor>() != null)
                    {
                        toggleObjectsBgGrayArray[i].GetComponent<TrainUISkinColor>().SetColor();
                    }

                    if (toggleObjectsLabelArray[i].GetComponent<TrainUISkinColor>() != null)
                    {
                        toggleObjectsLabelArray[i].GetComponent<TrainUISkinColor>().SetColor();
                    }
                }
            }
        }

        /// <summary>
        /// In the Normal skin, only the dropdown text, arrow and arrow background are recolored.
        /// Other skins also gray the dropdown's own Image and Outline. The chosen state is then
        /// forwarded to every input row so the rows match the dropdown.
        /// </summary>
        private void SetConditionSkinGrayed(bool isGray)
        {
            if (isGray)
            {
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    if (dropDownText != null)
                    {
                        dropDownText.color = TrainColorSettings.darkDisableTextColor;
                    }
                    if (dropDownArrow != null)
                    {
                        dropDownArrow.color = TrainColorSettings.darkDisableTextColor;
                    }
                    if (dropDownArrowBg != null)
                    {
                        dropDownArrowBg.color = TrainColorSettings.darkDisableArrowBg;
                    }
                }
                else
                {
                    // Only the light palette recolors the dropdown body; in the Normal skin the
                    // body keeps its color while grayed.
                    if (dropDownPosition != null)
                    {
                        if (dropDownPosition.GetComponent<Image>() != null)
                        {
                            dropDownPosition.GetComponent<Image>().color = TrainColorSettings.lightDisableBgGrayColor;
                        }

                        if (dropDownPosition.GetComponent<Outline>() != null)
                        {
                            dropDownPosition.GetComponent<Outline>().effectColor = TrainColorSettings.lightDisableOutlineColor;
                        }
                    }
                    if (dropDownText != null)
                    {
                        dropDownText.color = TrainColorSettings.lightDisableTextColor;
                    }
                    if (dropDownArrow != null)
                    {
                        dropDownArrow.color = TrainColorSettings.lightDisableTextColor;
                    }
                    if (dropDownArrowBg != null)
                    {
                        dropDownArrowBg.color = TrainColorSettings.lightDisableArrowBg;
                    }
                }
            }
            else
            {
                // Restores through the skin components; each part is checked for null first,
                // because these references are optional here.
                if (dropDownPosition != null)
                {
                    if (dropDownPosition.GetComponent<TrainUISkinColor>() != null)
                    {
                        dropDownPosition.GetComponent<TrainUISkinColor>().SetColor();
                    }
                    if (dropDownPosition.GetComponent<TrainUIOutlineColor>() != null)
                    {
                        dropDownPosition.GetComponent<TrainUIOutlineColor>().SetColor();
                    }
                }

                if (dropDownText != null && dropDownText.GetComponent<TrainUISkinColor>() != null)
                {
                    dropDownText.GetComponent<TrainUISkinColor>().SetColor();
                }
                if (dropDownArrow != null && dropDownArrow.GetComponent<TrainUISkinColor>() != null)
                {
                    dropDownArrow.GetComponent<TrainUISkinColor>().SetColor();
                }
                if (dropDownArrowBg != null && dropDownArrowBg.GetComponent<TrainUISkinColor>() != null)
                {
                    dropDownArrowBg.GetComponent<TrainUISkinColor>().SetColor();
                }
            }

            // Runs after both branches, so the rows are grayed and restored together with the
            // dropdown.
            foreach (KeyValuePair<TrainObjectState, TrainSectionInputItem> kvp in sectionInputItems)
            {
                kvp.Value.SetConditionSkinGrayed(isGray);
            }
        }

        /// <summary>
        /// Graying keeps each image's RGB and sets its alpha to 0.8, the same in both skins.
        /// Un-graying reapplies the skin colors through TrainUISkinColor.
        /// </summary>
        private void SetVoiceSkinGrayed(bool isGray)
        {
            if (isGray)
            {
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Normal)
                {
                    if (voiceBg != null)
                    {
                        voiceBg.color = new Color(voiceBg.color.r, voiceBg.color.g, voiceBg.color.b, 0.8f);                        
                    }
                    if (voicecheckBg != null)
                    {
                        voicecheckBg.color = new Color(voicecheckBg.color.r, voicecheckBg.color.g, voicecheckBg.color.b, 0.8f);                        
                    }
                }
                else
                {
                    if (voiceBg != null)
                    {
                        voiceBg.color = new Color(voiceBg.color.r, voiceBg.color.g, voiceBg.color.b, 0.8f);                        
                    }
                    if (voicecheckBg != null)
                    {
                        voicecheckBg.color = new Color(voicecheckBg.color.r, voicecheckBg.color.g, voicecheckBg.color.b, 0.8f);                        
                    }
                }
            }
            else
            {
                //voiceBg
                if (voiceBg != null && voiceBg.GetComponent<TrainUISkinColor>() != null)
                {
                    voiceBg.GetComponent<TrainUISkinColor>().SetColor();
                }
                //voicecheckBg
                if (voicecheckBg != null && voicecheckBg.GetComponent<TrainUISkinColor>() != null)
                {
                    voicecheckBg.GetComponent<TrainUISkinColor>().SetColor();
                }
            }
        }

        /// <summary>
        /// Grays or restores the four areas in turn (classes, objects, condition, voice). None of
        /// the four calls depends on another's result.
        /// </summary>
        private void SetUISkinGrayed(bool isGray)
        {
            SetClassSkinGrayed(isGray);
            SetObjectSkinGrayed(isGray);
            SetConditionSkinGrayed(isGray);
            SetVoiceSkinGrayed(isGray);                              
        }

        /// <summary>
        /// Maps the dropdown index to a position. An index outside 0 to 2 leaves the previous
        /// position in place. The rows are then rebuilt, because the table key and each row's Init
        /// both use the position.
        /// </summary>
        public void OnClickPositionDropList()
        {
            if (dropDownPosition != null)
            {
                switch (dropDownPosition.value)
                {
                    case 0:
                        CurrentPositionState = TrainPositionState.Address;
                        break;
                    case 1:
                        CurrentPositionState = TrainPositionState.Backswing;
                        break;
                    case 2:
                        CurrentPositionState = TrainPositionState.Impact;
                        break;
                }
                // Rebuilding clears the rows and the model's ranges, so any values typed for the
                // previous position are discarded.
                InitDefaultData();
            }
        }

        /// <summary>
        /// Full reset used by Awake and by the Enable train state. Unlike ClearAll, it also returns
        /// the position to Address and the dropdown to its first option.
        /// </summary>
        private void Init()
        {
            if (dropDownPosition != null)
            {
                // The dropdown value and the static position are both reset so that the visible
                // option matches the position used for the table key.
                dropDownPosition.value = 0;
            }
            CurrentPositionState = TrainPositionState.Address;

            // Init always returns to the Rotation class with no object and no group chosen.
            CurrentTrainClassState = TrainClassState.Rotation;
            CurrentTrainObjectState = TrainObjectState.None;
            CurrentTrainGroupState = TrainGroupState.None;
            // The visibility helpers read the static states, so they must run after the states are
            // assigned.
            SetClassButtonVis();
            SetObjectButtonVis();
            FilterObject();

            // Runs after the class is set, because the vertical shift depends on whether the class
            // is Tilt.
            AdjustConditionAndVoicePos();

            // With the object None and no group, this clears the grid, the dictionary and the
            // model, and adds no row.
            InitDefaultData();
        }

        /// <summary>
        /// Chooses the sign labels by object kind. Six rotation objects use Open and Close codes,
        /// ForwardTilt uses Forward and Back, SideTilt uses Toward and Away, and any other object
        /// hides both sign toggles.
        /// </summary>
        private void InitDefaultDataSign(int min, int max)
        {
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    SetRotationDefaultDataSign(min, max);
                    break;
                case TrainObjectState.ForwardTilt:
                    SetForwardTiltDefaultDataSign(min, max);
                    break;
                case TrainObjectState.SideTilt:
                    SetSideTiltDefaultDataSign(min, max);
                    break;
                default:
                    SetOtherDefaultDataSign(min, max);
                    break;
            }
        }

        /// <summary>
        /// A chosen group takes precedence; otherwise a single row is built for the current object,
        /// which may be None.
        /// </summary>
        private void InitDefaultData()
        {
            if (CurrentTrainGroupState == TrainGroupState.None)
            {
                SetSimpleInputData();
            }
            else
            {
                SetGroupInputData();
            }
        }

        /// <summary>
        /// Builds the single row for the current object. The grid, the dictionary and the model are
        /// cleared before the early returns, so an object of None, or a missing table key, leaves
        /// an empty panel rather than stale rows.
        /// </summary>
        private void SetSimpleInputData()
        {
            if (CurrentTrainGroupState == TrainGroupState.None)
            {
                Common.ClearChildren(sectionInputitemsGrid);
                sectionInputItems.Clear();
                MonoSingleton<MainUIContext>.Instance.TrainActionModel.Reset();
                if (CurrentTrainObjectState == TrainObjectState.None)
                {
                    return;
                }

                // Three keys per object, offset by the position and shifted up by one. For
                // example, an object value of 4 with a position value of 2 gives 4*3 + 2 + 1 = 15.
                int key = (int)CurrentTrainObjectState * 3 + (int)CurrentPositionState + 1;
                if (!TableManager.Instance.TableTrainConfig.Contains(key))
                {
                    return;
                }

                // The min and max come from the table row and become the range stored in the model
                // for this object.
                int min = TableManager.Instance.TableTrainConfig.Datas()[key].minValue;
                int max = TableManager.Instance.TableTrainConfig.Datas()[key].maxValue;

                // The single-object prefab differs from the IP_TRAINSECTIONINPUTITEM prefab used
                // for group rows.
                TrainSectionInputItem item = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<TrainSectionInputItem>(RESOURCE_ENUM.IP_TRAINSECTIONINPUTITEMSIMPLE);
                if (item != null)
                {
                    // The model range, the grid child and the dictionary entry are only added when
                    // the prefab was instantiated, so a null item leaves all three empty together.
                    MonoSingleton<MainUIContext>.Instance.TrainActionModel.AddTrainObjectRange(CurrentTrainObjectState, min, max);
                    Common.AddChildRecTransform(sectionInputitemsGrid, item.transform);
                    item.Init(CurrentPositionState, CurrentTrainObjectState);
                    sectionInputItems.Add(CurrentTrainObjectState, item);
                }
            }
        }

        /// <summary>
        /// Expands the chosen group into its two objects and builds one row for each. A group value
        /// with no case here yields an empty list, which leaves the panel cleared.
        /// </summary>
        private void SetGroupInputData()
        {
            List<TrainObjectState> listTrainObjectState = new List<TrainObjectState>();

            if (CurrentTrainGroupState == TrainGroupState.AdvancedRotations)
            {
                listTrainObjectState.Add(TrainObjectState.Ribcage);
                listTrainObjectState.Add(TrainObjectState.Pelvis);
            }
            else if (CurrentTrainGroupState == TrainGroupState.AdvancedForwardTilts)
            {
                listTrainObjectState.Add(TrainObjectState.ForwardRibcage);
                listTrainObjectState.Add(TrainObjectState.ForwardPelvis);
            }
            else if (CurrentTrainGroupState == TrainGroupState.AdvancedSideTilts)
            {
                listTrainObjectState.Add(TrainObjectState.SideRibcage);
                listTrainObjectState.Add(TrainObjectState.SidePelvis);
            }
            else if (CurrentTrainGroupState == TrainGroupState.ElbowAngleAndRibcageRotation)
            {
                listTrainObjectState.Add(TrainObjectState.LeadElbow);
                listTrainObjectState.Add(TrainObjectState.Ribcage);
            }

            // Clearing happens after the list is built but before any row is added, so rows from
            // the previous selection never mix with the new ones.
            Common.ClearChildren(sectionInputitemsGrid);
            sectionInputItems.Clear();
            MonoSingleton<MainUIContext>.Instance.TrainActionModel.Reset();

            if (listTrainObjectState.Count > 0)
            {
                // Rows are created in list order. For AdvancedRotations, that means Ribcage first
                // and then Pelvis.
                for (int i = 0; i < listTrainObjectState.Count; i++)
                {
                    TrainObjectState trainObjectState = listTrainObjectState[i];
                    int key = (int)trainObjectState * 3 + (int)CurrentPositionState + 1;

                    // A missing key skips only this object, so a group can end up with one row, or
                    // none.
                    if (!TableManager.Instance.TableTrainConfig.Contains(key))
                    {
                        continue;
                    }

                    int min = TableManager.Instance.TableTrainConfig.Datas()[key].minValue;
                    int max = TableManager.Instance.TableTrainConfig.Datas()[key].maxValue;

                    TrainSectionInputItem item = MonoSingleton<ResourceManager>.Instance.InstantiateGameObjectFromResource<TrainSectionInputItem>(RESOURCE_ENUM.IP_TRAINSECTIONINPUTITEM);
                    if (item != null)
                    {
                        MonoSingleton<MainUIContext>.Instance.TrainActionModel.AddTrainObjectRange(trainObjectState, min, max);
                        Common.AddChildRecTransform(sectionInputitemsGrid, item.transform);
                        item.Init(CurrentPositionState, trainObjectState);
                        sectionInputItems.Add(trainObjectState, item);
                    }
                }
            }
        }

        /// <summary>
        /// Pattern shared by every single-object handler. A repeat click does nothing; otherwise
        /// the group is cleared, the object is set, its highlight is shown, its row is rebuilt, and
        /// Circle is told about the change. The order matters because SetObjectButtonVis and
        /// InitDefaultData read the new static states.
        /// </summary>
        public void OnClickKnees()
        {
            if (CurrentTrainObjectState != TrainObjectState.Knees)
            {
                // Clearing the group is what makes SetObjectButtonVis and InitDefaultData take the
                // single-object path.
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.Knees;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickThighs()
        {
            if (CurrentTrainObjectState != TrainObjectState.Thighs)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.Thighs;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickPelvis()
        {
            if (CurrentTrainObjectState != TrainObjectState.Pelvis)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.Pelvis;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickShoulders()
        {
            if (CurrentTrainObjectState != TrainObjectState.Shoulders)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.Shoulders;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// Ribcage as a single object. It also appears as a member of two groups, but choosing it
        /// here builds only its own row.
        /// </summary>
        public void OnClickRibcage()
        {
            if (CurrentTrainObjectState != TrainObjectState.Ribcage)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.Ribcage;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickHead()
        {
            if (CurrentTrainObjectState != TrainObjectState.Head)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.Head;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// ForwardTilt is the only object that gets Forward and Back signs in the sign methods.
        /// </summary>
        public void OnClickForwardTilt()
        {
            if (CurrentTrainObjectState != TrainObjectState.ForwardTilt)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.ForwardTilt;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// ForwardPelvis is also a member of the AdvancedForwardTilts group; chosen here, it gets a
        /// single simple row.
        /// </summary>
        public void OnClickForwardPelvis()
        {
            if (CurrentTrainObjectState != TrainObjectState.ForwardPelvis)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.ForwardPelvis;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickForwardRibcage()
        {
            if (CurrentTrainObjectState != TrainObjectState.ForwardRibcage)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.ForwardRibcage;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// SideTilt is the only object that gets Toward and Away signs in the sign methods.
        /// </summary>
        public void OnClickSideTilt()
        {
            if (CurrentTrainObjectState != TrainObjectState.SideTilt)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.SideTilt;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickSidePelvis()
        {
            if (CurrentTrainObjectState != TrainObjectState.SidePelvis)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.SidePelvis;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickSideRibcage()
        {
            if (CurrentTrainObjectState != TrainObjectState.SideRibcage)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.SideRibcage;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// ShoulderTilt falls into the default branch of the sign switches, which hides both sign
        /// toggles.
        /// </summary>
        public void OnClickShoulderTilt()
        {
            if (CurrentTrainObjectState != TrainObjectState.ShoulderTilt)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.ShoulderTilt;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickLeadWrist()
        {
            if (CurrentTrainObjectState != TrainObjectState.LeadWrist)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.LeadWrist;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickLeadArmAdduction()
        {
            if (CurrentTrainObjectState != TrainObjectState.LeadArmAdduction)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.LeadArmAdduction;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// LeadElbow is also a member of the ElbowAngleAndRibcageRotation group; chosen here, it
        /// gets a single simple row.
        /// </summary>
        public void OnClickLeadElbow()
        {
            if (CurrentTrainObjectState != TrainObjectState.LeadElbow)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.LeadElbow;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickTrailElbow()
        {
            if (CurrentTrainObjectState != TrainObjectState.TrailElbow)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.TrailElbow;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickLeadKnee()
        {
            if (CurrentTrainObjectState != TrainObjectState.LeadKnee)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.LeadKnee;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        public void OnClickTrailKnee()
        {
            if (CurrentTrainObjectState != TrainObjectState.TrailKnee)
            {
                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainObjectState = TrainObjectState.TrailKnee;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// Pattern shared by the group handlers. The object is set to None so that the highlight
        /// uses index 18 plus the group value and InitDefaultData takes the group path. A repeat
        /// click on the same group does nothing. These handlers do not check or change the current
        /// class.
        /// </summary>
        public void OnClickTrailAdvancedRotations()
        {
            if (CurrentTrainGroupState != TrainGroupState.AdvancedRotations)
            {
                CurrentTrainObjectState = TrainObjectState.None;
                CurrentTrainGroupState = TrainGroupState.AdvancedRotations;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// Builds the SideRibcage and SidePelvis rows, in that order.
        /// </summary>
        public void OnClickTrailAdvancedSideTilts()
        {
            if (CurrentTrainGroupState != TrainGroupState.AdvancedSideTilts)
            {
                CurrentTrainObjectState = TrainObjectState.None;
                CurrentTrainGroupState = TrainGroupState.AdvancedSideTilts;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// Builds the ForwardRibcage and ForwardPelvis rows, in that order.
        /// </summary>
        public void OnClickTrailAdvancedForwardTilts()
        {
            if (CurrentTrainGroupState != TrainGroupState.AdvancedForwardTilts)
            {
                CurrentTrainObjectState = TrainObjectState.None;
                CurrentTrainGroupState = TrainGroupState.AdvancedForwardTilts;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// Builds the LeadElbow and Ribcage rows, in that order.
        /// </summary>
        public void OnClickTrailElbowAngleAndRibcageRotation()
        {
            if (CurrentTrainGroupState != TrainGroupState.ElbowAngleAndRibcageRotation)
            {
                CurrentTrainObjectState = TrainObjectState.None;
                CurrentTrainGroupState = TrainGroupState.ElbowAngleAndRibcageRotation;
                SetObjectButtonVis();
                InitDefaultData();
                MonoSingleton<Circle>.Instance.OnTrainObjectChange();
            }
        }

        /// <summary>
        /// Drops the object or group selection, the model's ranges, every row and every object
        /// highlight, then notifies Circle. The class and the position are left unchanged; callers
        /// that need another class set it afterwards.
        /// </summary>
        public void Clear()
        {
            CurrentTrainObjectState = TrainObjectState.None;
            CurrentTrainGroupState = TrainGroupState.None;
            MonoSingleton<MainUIContext>.Instance.TrainActionModel.Reset();
            Common.ClearChildren(sectionInputitemsGrid);
            sectionInputItems.Clear();
            ClearObjectButtonVis();
            MonoSingleton<Circle>.Instance.OnTrainObjectChange();
        }

        /// <summary>
        /// Hides both sign toggles, clearing their text first. Because the checks use
        /// activeInHierarchy, a toggle under an inactive parent reports false and is left as it is.
        /// </summary>
        private void SetOtherDefaultDataSign(int min, int max)
        {
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                minSignText.text = "";
                minSignToggle.gameObject.SetActive(false);
            }
            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                maxSignText.text = "";
                maxSignToggle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// The sign follows the table value: negative gives Close, and zero or positive gives Open.
        /// For example, min -10 and max 20 give C on the min sign and O on the max sign.
        /// </summary>
        private void SetRotationDefaultDataSign(int min, int max)
        {
            if (!minSignToggle.gameObject.activeInHierarchy)
            {
                minSignToggle.gameObject.SetActive(true);
            }
            if (min < 0)
            {
                minSignText.text = "C";
                minSignText.color = TrainColorSettings.rotationCloseSignColor;
            }
            else
            {
                minSignText.text = "O";
                minSignText.color = TrainColorSettings.rotationOpenSignColor;
            }
            if (!maxSignToggle.gameObject.activeInHierarchy)
            {
                maxSignToggle.gameObject.SetActive(true);
            }
            if (max < 0)
            {
                maxSignText.text = "C";
                maxSignText.color = TrainColorSettings.rotationCloseSignColor;
            }
            else
            {
                maxSignText.text = "O";
                maxSignText.color = TrainColorSettings.rotationOpenSignColor;
            }
        }

        /// <summary>
        /// Negative gives Back and zero or positive gives Forward. For example, max 0 shows F.
        /// </summary>
        private void SetForwardTiltDefaultDataSign(int min, int max)
        {
            if (!minSignToggle.gameObject.activeInHierarchy)
            {
                minSignToggle.gameObject.SetActive(true);
            }
            if (min < 0)
            {
                minSignText.text = "B";
                minSignText.color = TrainColorSettings.tiltBackSignColor;
            }
            else
            {
                minSignText.text = "F";
                minSignText.color = TrainColorSettings.tiltForwardSignColor;
            }

            if (!maxSignToggle.gameObject.activeInHierarchy)
            {
                maxSignToggle.gameObject.SetActive(true);
            }
            if (max < 0)
            {
                maxSignText.text = "B";
                maxSignText.color = TrainColorSettings.tiltBackSignColor;
            }
            else
            {
                maxSignText.text = "F";
                maxSignText.color = TrainColorSettings.tiltForwardSignColor;
            }
        }

        /// <summary>
        /// Negative gives Away and zero or positive gives Toward. For example, min -5 shows A.
        /// </summary>
        private void SetSideTiltDefaultDataSign(int min, int max)
        {
            if (!minSignToggle.gameObject.activeInHierarchy)
            {
                minSignToggle.gameObject.SetActive(true);
            }
            if (min < 0)
            {
                minSignText.text = "A";
                minSignText.color = TrainColorSettings.tiltAwaySignColor;
            }
            else
            {
                minSignText.text = "T";
                minSignText.color = TrainColorSettings.tiltTowardSignColor;
            }

            if (!maxSignToggle.gameObject.activeInHierarchy)
            {
                maxSignToggle.gameObject.SetActive(true);
            }
            if (max < 0)
            {
                maxSignText.text = "A";
                maxSignText.color = TrainColorSettings.tiltAwaySignColor;
            }
            else
            {
                maxSignText.text = "T";
                maxSignText.color = TrainColorSettings.tiltTowardSignColor;
            }
        }

        /// <summary>
        /// Clears the text even when the toggle is already hidden, unlike SetOtherDefaultDataSign,
        /// so no old code stays behind on a hidden toggle.
        /// </summary>
        private void SetOtherInputDataSign()
        {
            minSignText.text = "";
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                minSignToggle.gameObject.SetActive(false);
            }

            maxSignText.text = "";
            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                maxSignToggle.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Keeps a valid O or C choice the user has already made. Text left from another kind, such
        /// as F after switching from ForwardTilt, is replaced by O. A hidden toggle is shown and
        /// defaults to O.
        /// </summary>
        private void SetRotationInputDataSign()
        {
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                // Text that is already O or C is left as it is, so the user's earlier toggle
                // survives this refresh.
                if (minSignText.text != "O" && minSignText.text != "C")
                {
                    minSignText.text = "O";
                    minSignText.color = TrainColorSettings.rotationOpenSignColor;
                }
            }
            else
            {
                minSignToggle.gameObject.SetActive(true);
                minSignText.text = "O";
                minSignText.color = TrainColorSettings.rotationOpenSignColor;
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                if (maxSignText.text != "O" && maxSignText.text != "C")
                {
                    maxSignText.text = "O";
                    maxSignText.color = TrainColorSettings.rotationOpenSignColor;
                }
            }
            else
            {
                maxSignToggle.gameObject.SetActive(true);
                maxSignText.text = "O";
                maxSignText.color = TrainColorSettings.rotationOpenSignColor;
            }
        }

        /// <summary>
        /// Same rule for forward tilt: F or B is kept, anything else becomes F, and a hidden toggle
        /// is shown with F.
        /// </summary>
        private void SetForwardTiltInputDataSign()
        {
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                if (minSignText.text != "F" && minSignText.text != "B")
                {
                    minSignText.text = "F";
                    minSignText.color = TrainColorSettings.tiltForwardSignColor;
                }
            }
            else
            {
                minSignToggle.gameObject.SetActive(true);
                minSignText.text = "F";
                minSignText.color = TrainColorSettings.tiltForwardSignColor;
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                if (maxSignText.text != "F" && maxSignText.text != "B")
                {
                    maxSignText.text = "F";
                    maxSignText.color = TrainColorSettings.tiltForwardSignColor;
                }
            }
            else
            {
                maxSignToggle.gameObject.SetActive(true);
                maxSignText.text = "F";
                maxSignText.color = TrainColorSettings.tiltForwardSignColor;
            }
        }

        /// <summary>
        /// Same rule for side tilt, except that the default is A rather than T.
        /// </summary>
        private void SetSideTiltInputDataSign()
        {
            if (minSignToggle.gameObject.activeInHierarchy)
            {
                if (minSignText.text != "A" && minSignText.text != "T")
                {
                    minSignText.text = "A";
                    minSignText.color = TrainColorSettings.tiltAwaySignColor;
                }
            }
            else
            {
                minSignToggle.gameObject.SetActive(true);
                minSignText.text = "A";
                minSignText.color = TrainColorSettings.tiltAwaySignColor;
            }

            if (maxSignToggle.gameObject.activeInHierarchy)
            {
                if (maxSignText.text != "A" && maxSignText.text != "T")
                {
                    maxSignText.text = "A";
                    maxSignText.color = TrainColorSettings.tiltAwaySignColor;
                }
            }
            else
            {
                maxSignToggle.gameObject.SetActive(true);
                maxSignText.text = "A";
                maxSignText.color = TrainColorSettings.tiltAwaySignColor;
            }
        }

        /// <summary>
        /// Uses the same object grouping as InitDefaultDataSign, but keeps valid existing signs
        /// instead of deriving them from table values.
        /// </summary>
        private void SetInputDataSign()
        {
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    SetRotationInputDataSign();
                    break;
                case TrainObjectState.ForwardTilt:
                    SetForwardTiltInputDataSign();
                    break;
                case TrainObjectState.SideTilt:
                    SetSideTiltInputDataSign();
                    break;
                default:
                    SetOtherInputDataSign();
                    break;
            }
        }

        /// <summary>
        /// Flips the min sign within its pair. Any text other than the first member of the pair
        /// becomes that member, so an empty text turns into C for rotation objects, F for
        /// ForwardTilt and A for SideTilt. Other objects ignore the click.
        /// </summary>
        public void OnClickMinSign()
        {
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    // O and any other text become C, and only C becomes O.
                    if (minSignText.text == "C")
                    {
                        minSignText.text = "O";
                        minSignText.color = TrainColorSettings.rotationOpenSignColor;
                    }
                    else
                    {
                        minSignText.text = "C";
                        minSignText.color = TrainColorSettings.rotationCloseSignColor;
                    }

                    break;
                case TrainObjectState.ForwardTilt:

                    // Only F becomes B; B or any other text becomes F.
                    if (minSignText.text == "F")
                    {
                        minSignText.text = "B";
                        minSignText.color = TrainColorSettings.tiltBackSignColor;
                    }
                    else
                    {
                        minSignText.text = "F";
                        minSignText.color = TrainColorSettings.tiltForwardSignColor;
                    }
                    break;
                case TrainObjectState.SideTilt:

                    // Only A becomes T; T or any other text becomes A.
                    if (minSignText.text == "A")
                    {
                        minSignText.text = "T";
                        minSignText.color = TrainColorSettings.tiltTowardSignColor;
                    }
                    else
                    {
                        minSignText.text = "A";
                        minSignText.color = TrainColorSettings.tiltAwaySignColor;
                    }
                    break;
                default:

                    break;
            }

        }

        /// <summary>
        /// Mirror of OnClickMinSign for the upper bound, with the same pairs and the same handling
        /// of unexpected text.
        /// </summary>
        public void OnClickMaxSign()
        {
            switch (CurrentTrainObjectState)
            {
                case TrainObjectState.Knees:
                case TrainObjectState.Thighs:
                case TrainObjectState.Pelvis:
                case TrainObjectState.Shoulders:
                case TrainObjectState.Ribcage:
                case TrainObjectState.Head:
                    if (maxSignText.text == "C")
                    {
                        maxSignText.text = "O";
                        maxSignText.color = TrainColorSettings.rotationOpenSignColor;
                    }
                    else
                    {
                        maxSignText.text = "C";
                        maxSignText.color = TrainColorSettings.rotationCloseSignColor;
                    }

                    break;
                case TrainObjectState.ForwardTilt:

                    if (maxSignText.text == "F")
                    {
                        maxSignText.text = "B";
                        maxSignText.color = TrainColorSettings.tiltBackSignColor;
                    }
                    else
                    {
                        maxSignText.text = "F";
                        maxSignText.color = TrainColorSettings.tiltForwardSignColor;
                    }
                    break;
                case TrainObjectState.SideTilt:

                    if (maxSignText.text == "A")
                    {
                        maxSignText.text = "T";
                        maxSignText.color = TrainColorSettings.tiltTowardSignColor;
                    }
                    else
                    {
                        maxSignText.text = "A";
                        maxSignText.color = TrainColorSettings.tiltAwaySignColor;
                    }
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// Moves the condition section down by delatHeight in the Tilt class and back to its cached
        /// home in every other class. Both cases are computed from the cached position, so
        /// switching classes repeatedly never drifts.
        /// </summary>
        private void AdjustConditionAndVoicePos()
        {
            if (CurrentTrainClassState == TrainClassState.Tilt)
            {
                if (trainCondition.GetComponent<RectTransform>() != null)
                {
                    trainCondition.GetComponent<RectTransform>().localPosition = trainConditionPos - new UnityEngine.Vector3(0, delatHeight, 0);
                }
            }
            else
            {
                if (trainCondition.GetComponent<RectTransform>() != null)
                {
                    trainCondition.GetComponent<RectTransform>().localPosition = trainConditionPos;
                }
            }
        }

        /// <summary>
        /// Chooses the availability filter from the client's model type; KinematicSequence maps to
        /// the arm filter. A model type not listed here applies no filter and leaves the current
        /// interactable states.
        /// </summary>
        private void FilterObject()
        {
            if (ClientConfig.modelType == EnumModelType.FullBody)
            {
                FilterFullBody();
            }
            else if (ClientConfig.modelType == EnumModelType.UpperBody)
            {
                FilterUpperBody();
            }
            else if (ClientConfig.modelType == EnumModelType.KinematicSequence)
            {
                FilterArmOnly();
            }
            else if (ClientConfig.modelType == EnumModelType.Spine)
            {
                FilterSpineOnly();
            }
        }

        /// <summary>
        /// Shows exactly one object highlight: the one for 18 plus the group value when a group is
        /// chosen, otherwise the one for the object value. For example, a group value of 1 selects
        /// index 19. An index that matches no entry hides them all.
        /// </summary>
        private void SetObjectButtonVis()
        {
            int current = 0;
            if (CurrentTrainGroupState != TrainGroupState.None)
            {
                current = 18 + (int)CurrentTrainGroupState;
            }
            else
            {
                current = (int)CurrentTrainObjectState;
            }
            for (int i = 0; i < toggleObjectsBgArray.Length; i++)
            {
                if (current == i)
                {
                    toggleObjectsBgArray[i].gameObject.SetActive(true);
                }
                else
                {
                    toggleObjectsBgArray[i].gameObject.SetActive(false);
                }
            }
        }

        /// <summary>
        /// Hides every object highlight; Clear uses it so that no button looks selected after a
        /// reset.
        /// </summary>
        private void ClearObjectButtonVis()
        {
            for (int i = 0; i < toggleObjectsBgArray.Length; i++)
            {
                toggleObjectsBgArray[i].gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// On shows voiceBg and hides voicecheckBg; off does the reverse, so exactly one of the two
        /// is visible.
        /// </summary>
        public void OnVolumeToggleChange(bool state)
        {
            if (state)
            {
                voicecheckBg.gameObject.SetActive(false);
                voiceBg.gameObject.SetActive(true);
            }
            else
            {
                voicecheckBg.gameObject.SetActive(true);
                voiceBg.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// Clear followed by a return to the Rotation class layout and filter. The position and the
        /// dropdown are left as they are, unlike Init.
        /// </summary>
        public void ClearAll()
        {
            Clear();

            CurrentTrainGroupState = TrainGroupState.None;
            CurrentTrainObjectState = TrainObjectState.None;
            CurrentTrainClassState = TrainClassState.Rotation;
            SetClassButtonVis();
            FilterObject();
            AdjustConditionAndVoicePos();
        }

        /// <summary>
        /// Pattern shared by the class handlers. A repeat click does nothing. Otherwise Clear first
        /// removes the rows and selection of the old class, then the new class's layout, filter and
        /// condition position are applied. No object is chosen after a switch.
        /// </summary>
        public void OnClickRotation()
        {
            if (CurrentTrainClassState != TrainClassState.Rotation)
            {
                Clear();

                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainClassState = TrainClassState.Rotation;
                SetClassButtonVis();
                FilterObject();
                AdjustConditionAndVoicePos();
            }
        }

        /// <summary>
        /// Tilt is the only class for which AdjustConditionAndVoicePos moves the condition section
        /// down.
        /// </summary>
        public void OnClickTilt()
        {
            if (CurrentTrainClassState != TrainClassState.Tilt)
            {
                Clear();

                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainClassState = TrainClassState.Tilt;
                SetClassButtonVis();
                FilterObject();
                AdjustConditionAndVoicePos();
            }
        }

        /// <summary>
        /// Angle shows the trainAngle section and hides the rotation, tilt and priority sections.
        /// </summary>
        public void OnClickAngle()
        {
            if (CurrentTrainClassState != TrainClassState.Angle)
            {
                Clear();

                CurrentTrainGroupState = TrainGroupState.None;
                CurrentTrainClassState = TrainClassState.Angle;
                SetClassButtonVis();
                FilterObject();
                AdjustConditionAndVoicePos();
            }
        }

        /// <summary>
        /// Clear has already set the group to None, so after this switch no group button is
        /// highlighted until one is clicked.
        /// </summary>
        public void OnClickGroup()
        {
            if (CurrentTrainClassState != TrainClassState.Group)
            {
                Clear();

                CurrentTrainClassState = TrainClassState.Group;
                SetClassButtonVis();
                FilterObject();
                AdjustConditionAndVoicePos();
            }
        }


        /// <summary>
        /// Highlights the current class button and switches sections to match. Group shows the
        /// object, condition, voice and priority sections and hides the rotation, tilt and angle
        /// sections. Every other class shows object, condition and voice plus its own section. A
        /// class that is not Group, Angle or Tilt gets the Rotation layout.
        /// </summary>
        private void SetClassButtonVis()
        {
            if (CurrentTrainClassState == TrainClassState.Group)
            {
                for (int i = 0; i < toggleClassesBgArray.Length; i++)
                {
                    if (i == (int)TrainClassState.Group)
                    {
                        toggleClassesBgArray[i].gameObject.SetActive(true);
                    }
                    else
                    {
                        toggleClassesBgArray[i].gameObject.SetActive(false);
                    }
                }
                // The object, condition and voice sections stay visible in Group, the same as in
                // the other classes.
                bool groupState = true;
                if (trainObject != null)
                {
                    trainObject.gameObject.SetActive(groupState);
                }
                if (trainCondition != null)
                {
                    trainCondition.gameObject.SetActive(groupState);
                }
                if (trainVoice != null)
                {
                    trainVoice.gameObject.SetActive(groupState);
                }
                if (trainRotation != null)
                {
                    trainRotation.gameObject.SetActive(false);
                }
                if (trainTilt != null)
                {
                    trainTilt.gameObject.SetActive(false);
                }
                if (trainAngle != null)
                {
                    trainAngle.gameObject.SetActive(false);
                }
                if (trainPriority != null)
                {
                    trainPriority.gameObject.SetActive(true);
                }
            }
            else
            {
                if (trainObject != null)
                {
                    trainObject.gameObject.SetActive(true);
                }
                if (trainCondition != null)
                {
                    trainCondition.gameObject.SetActive(true);
                }
                if (trainVoice != null)
                {
                    trainVoice.gameObject.SetActive(true);
                }

                // The three non-group layouts differ only in which class button is highlighted and
                // which one of the rotation, tilt and angle sections is active.
                if (CurrentTrainClassState == TrainClassState.Angle)
                {
                    for (int i = 0; i < toggleClassesBgArray.Length; i++)
                    {
                        if (i == (int)TrainClassState.Angle)
                        {
                            toggleClassesBgArray[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            toggleClassesBgArray[i].gameObject.SetActive(false);
                        }
                    }

                    if (trainRotation != null)
                    {
                        trainRotation.gameObject.SetActive(false);
                    }
                    if (trainTilt != null)
                    {
                        trainTilt.gameObject.SetActive(false);
                    }
                    if (trainAngle != null)
                    {
                        trainAngle.gameObject.SetActive(true);
                    }
                    if (trainPriority != null)
                    {
                        trainPriority.gameObject.SetActive(false);
                    }
                }
                else if (CurrentTrainClassState == TrainClassState.Tilt)
                {
                    for (int i = 0; i < toggleClassesBgArray.Length; i++)
                    {
                        if (i == (int)TrainClassState.Tilt)
                        {
                            toggleClassesBgArray[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            toggleClassesBgArray[i].gameObject.SetActive(false);
                        }
                    }

                    if (trainRotation != null)
                    {
                        trainRotation.gameObject.SetActive(false);
                    }
                    if (trainTilt != null)
                    {
                        trainTilt.gameObject.SetActive(true);
                    }
                    if (trainAngle != null)
                    {
                        trainAngle.gameObject.SetActive(false);
                    }
                    if (trainPriority != null)
                    {
                        trainPriority.gameObject.SetActive(false);
                    }
                }
                else
                {
                    for (int i = 0; i < toggleClassesBgArray.Length; i++)
                    {
                        if (i == (int)TrainClassState.Rotation)
                        {
                            toggleClassesBgArray[i].gameObject.SetActive(true);
                        }
                        else
                        {
                            toggleClassesBgArray[i].gameObject.SetActive(false);
                        }
                    }

                    if (trainRotation != null)
                    {
                        trainRotation.gameObject.SetActive(true);
                    }
                    if (trainTilt != null)
                    {
                        trainTilt.gameObject.SetActive(false);
                    }
                    if (trainAngle != null)
                    {
                        trainAngle.gameObject.SetActive(false);
                    }
                    if (trainPriority != null)
                    {
                        trainPriority.gameObject.SetActive(false);
                    }
                }
            }
        }

        /// <summary>
        /// Returns false and shows prompt 5049 when neither an object nor a group is chosen.
        /// Otherwise it copies the threshold strings into the statics and then asks each row to
        /// validate, stopping at the first row that fails. An empty row set, for example after a
        /// missing table key, returns true.
        /// </summary>
        public bool CheckDatAvalidity()
        {
            if (CurrentTrainObjectState == TrainObjectState.None && CurrentTrainGroupState == TrainGroupState.None)
            {
                Singleton<PromptManager>.Instance.ShowPrompt(5049, null, null, null);
                return false;
            }

            // The statics are refreshed before the rows are checked, so they hold the current text
            // even when validation then fails.
            RefreashThresholdValue();
            foreach (KeyValuePair<TrainObjectState, TrainSectionInputItem> kvp in sectionInputItems)
            {
                // Null entries are skipped rather than treated as failures.
                if (kvp.Value != null)
                {
                    if (!kvp.Value.CheckDatAvalidity())
                    {
                        return false;
                    }    
                }                         
            }
            return true;
        }

        /// <summary>
        /// Copies one row's min, max and sign texts into the statics. In single mode this only
        /// happens when exactly one row exists and it is read through the current object's key;
        /// with no rows, the statics keep their previous values. With a group chosen, only the
        /// first entry the dictionary enumerates is copied.
        /// </summary>
        private void RefreashThresholdValue()
        {
            if (CurrentTrainGroupState == TrainGroupState.None)
            {
                if (sectionInputItems.Count == 1)
                {
                    strMinData = sectionInputItems[CurrentTrainObjectState].minInputField.text;
                    strMaxData = sectionInputItems[CurrentTrainObjectState].maxInputField.text;
                    strMinSign = sectionInputItems[CurrentTrainObjectState].minSignText.text;
                    strMaxSign = sectionInputItems[CurrentTrainObjectState].maxSignText.text;
                }
            }
            else
            {
                foreach (KeyValuePair<TrainObjectState, TrainSectionInputItem> kvp in sectionInputItems)
                {
                    strMinData = kvp.Value.minInputField.text;
                    strMaxData = kvp.Value.maxInputField.text;
                    strMinSign = kvp.Value.minSignText.text;
                    strMaxSign = kvp.Value.maxSignText.text;
                    // Stops after the first entry, so a second group row never overwrites the
                    // statics.
                    break;
                }
            }
        }

        /// <summary>
        /// Last min and max input text and sign text taken from an input row by
        /// RefreashThresholdValue, shared statically so other code can read them after validation.
        /// </summary>
        public static string strMinData = string.Empty;
        public static string strMaxData = string.Empty;
        public static string strMinSign = string.Empty;
        public static string strMaxSign = string.Empty;

        /// <summary>
        /// Cleared on every train-state change by OnTrainStateChange.
        /// </summary>
        public static bool isOutRange = false;
        public static bool bShowVoice = false;
    }
}
