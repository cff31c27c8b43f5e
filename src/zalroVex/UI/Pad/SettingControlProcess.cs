/*
 * Keeps one master table of 51 on/off display options and two working copies, one per person, and
 * turns them into what is shown on the body model. A three-level chain of setting filters is built
 * from the current page, the open-data type and the combined model type, with a separate pair of
 * filters for the Compare page. Each messenger event handler rebuilds that chain, copies the
 * master table into the working arrays, runs them through the filters, and then replays every slot
 * through a per-index list of handlers. The handlers show or hide joints, lines, tilts and planes
 * for person 0 or person 1. A snapshot of the tilt and extra options saved in PlayerPrefs decides
 * whether the camera view is reset after the settings window closes.
 */
using Client.Utils;
using zalroVex.Data;
using System;
using System.Collections.Generic;
using UI.Pad.Settings;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SettingControlProcess : MonoSingleton<SettingControlProcess>
    {
        /// <summary>
        /// Signature shared by every option handler: index is the option slot (0..50), value is its
        /// on/off state, peopleIndex is 0 from RefreshAllSettingOptionsP1 and 1 from
        /// RefreshAllSettingOptionsP2, and isRight comes from the user's grasp_ClubeStyle.
        /// </summary>
        public delegate void MyToggleValueHandler(int index, bool value, int peopleIndex, bool isRight);

        /// <summary>
        /// Outermost link of the filter chain, picked by page type. ReInitializeSettingFilter keeps
        /// the existing instance while its type still matches the page, so its child link is kept
        /// as well.
        /// </summary>
        public AbstractSettingFilter currentSettingFilter;

        /// <summary>
        /// Middle link, picked by open-data type. It is rebuilt only when it is null or the
        /// open-data type differs from lastOpenDataType.
        /// </summary>
        private AbstractSettingFilter currentOpenDataSettingFilter;

        /// <summary>
        /// Innermost link, picked from the combined model type. It is rebuilt only when it is null
        /// or the type differs from lastModelType.
        /// </summary>
        private AbstractSettingFilter currentModelSettingFilter;

        public CameraViewController cameraViewController;

        /// <summary>
        /// Maps each option index 0..50 to the handlers run for it, in the order they were added.
        /// InitToggleValues gives every index at least one delegate.
        /// </summary>
        private Dictionary<int, IList<MyToggleValueHandler>> toggleValuesHandler = new Dictionary<int, IList<MyToggleValueHandler>>();

        /// <summary>
        /// Master option state that the user edits. InitToggleValues turns slots 0..17 on and
        /// 18..50 off, and resetAllSetting copies this array into both working arrays.
        /// </summary>
        public bool[] valuesToggles = new bool[51];

        /// <summary>
        /// Working copy for person 0. It is overwritten from valuesToggles, passed to FiltToggle,
        /// and then read by RefreshAllSettingOptionsP1.
        /// </summary>
        public bool[] displayValuesToggles1 = new bool[51];

        /// <summary>
        /// Working copy for person 1. It is used only through compareSencodSettingFilter and
        /// RefreshAllSettingOptionsP2.
        /// </summary>
        public bool[] displayValuesToggles2 = new bool[51];

        /// <summary>
        /// These three field initializers run when the component is created. They read
        /// MainUIContext and ClientConfig at that point, and ReInitializeSettingFilter overwrites
        /// them at the end of each call.
        /// </summary>
        private PageType lastPageType = MonoSingleton<MainUIContext>.Instance.currentPage;

        private OpenDataType lastOpenDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;

        private EnumModelType lastModelType = ClientConfig.modelType;

        /// <summary>
        /// Per-person filters for the Compare page. Each one holds a single model-specific child
        /// that ReInitializeCompareSettingFilter replaces.
        /// </summary>
        private AbstractSettingFilter compareFirstSettingFilter = new SwingSettingFilter();

        private AbstractSettingFilter compareSencodSettingFilter = new SwingSettingFilter();

        /// <summary>
        /// PlayerPrefs keys for the saved snapshots of tilt slots 31..37 and extra slots 44..49.
        /// </summary>
        private string PreTiltsValuesStr = "PreTiltsValuesStr";

        private string PreExtrasValuesStr = "PreExtrasValuesStr";

        /// <summary>
        /// One-shot latch for camera resets. Each refresh pass sets it to true, and the first
        /// ResetView or ResetViewDownLine that fires clears it, so one pass resets the camera at
        /// most once.
        /// </summary>
        private bool isMayPeopleDownLine = true;

        /// <summary>
        /// Copied from the adjustPeopleView argument of each refresh. When it is false, the
        /// ResetView handlers do nothing for that pass.
        /// </summary>
        private bool isNeedAdjustPeopleView = true;

        public override void initialize()
        {
            // Copies valuesToggles into both working arrays without filtering or refreshing them.
            resetAllSetting();
        }

        /// <summary>
        /// Subscribes to the five events that rebuild the display, then builds the handler table.
        /// OnDestroy must remove the same five subscriptions with the same method groups.
        /// </summary>
        private void Awake()
        {
            // Page changes, open-data type changes, apply-user changes, train-state changes and
            // model-type changes each lead to a refresh of the options.
            Messenger.AddListener("m_ui_evt_mainui_current_page_changed", OnPageChange);

            Messenger.AddListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataTypeChange);

            Messenger.AddListener("m_evt_current_apply_user_id_changed", OnCurrentApplyUserChange);

            Messenger.AddListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);

            Messenger<EnumModelType>.AddListener("m_ui_evt_swingscene_modeltype_changed", OnModelTypeChange);
            InitToggleValues();
        }

        public void OnDestroy()
        {
            Messenger.RemoveListener("m_ui_evt_mainui_current_page_changed", OnPageChange);

            Messenger.RemoveListener("m_ui_evt_mainui_current_opendatatype_changed", OnOpenDataTypeChange);

            Messenger.RemoveListener("m_evt_current_apply_user_id_changed", OnCurrentApplyUserChange);

            Messenger.RemoveListener("m_evt_people_current_playertrainstate_change", OnTrainStateChange);

            Messenger<EnumModelType>.RemoveListener("m_ui_evt_swingscene_modeltype_changed", OnModelTypeChange);
        }

        /// <summary>
        /// Clears both compare filters and gives each one a model child taken from that person's
        /// CurrentSwingClubData. A null club data or model type None selects full body, UpperBody
        /// selects upper body, and every other model type, Spine and KinematicSequence included,
        /// selects arm only. G_PeopleList must hold at least two people.
        /// </summary>
        private void ReInitializeCompareSettingFilter()
        {
            compareFirstSettingFilter.RemoveAllChildren();
            compareSencodSettingFilter.RemoveAllChildren();
            if (PeopleMag.It.G_PeopleList[0].CurrentSwingClubData == null || PeopleMag.It.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.None)
            {
                this.compareFirstSettingFilter.AddFilter(new SwingFullBodySettingFilter());
            }
            else if (PeopleMag.It.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.UpperBody)
            {
                this.compareFirstSettingFilter.AddFilter(new SwingUpperBodySettingFilter());
            }
            else
            {
                this.compareFirstSettingFilter.AddFilter(new SwingArmOnlySettingFilter());
            }
            if (PeopleMag.It.G_PeopleList[1].CurrentSwingClubData == null || PeopleMag.It.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.None)
            {
                this.compareSencodSettingFilter.AddFilter(new SwingFullBodySettingFilter());
            }
            else if (PeopleMag.It.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.UpperBody)
            {
                this.compareSencodSettingFilter.AddFilter(new SwingUpperBodySettingFilter());
            }
            else
            {
                this.compareSencodSettingFilter.AddFilter(new SwingArmOnlySettingFilter());
            }
        }

        /// <summary>
        /// Rebuilds the chain page filter -&gt; open-data filter -&gt; model filter and records the
        /// inputs for change detection on the next call. For example, on the Review page with Swing
        /// data and UpperBody the chain becomes ReviewSettingFilter -&gt; SwingSettingFilter -&gt;
        /// SwingUpperBodySettingFilter. A level whose type did not change keeps its instance.
        /// </summary>
        public void ReInitializeSettingFilter()
        {
            switch (MonoSingleton<MainUIContext>.Instance.currentPage)
            {
                case PageType.Swing:
                    {
                        if (!(currentSettingFilter is CaptureSettingFilter))
                        {
                            currentSettingFilter = new CaptureSettingFilter();
                        }
                        break;
                    }
                case PageType.Review:
                    {
                        if (!(currentSettingFilter is ReviewSettingFilter))
                        {
                            currentSettingFilter = new ReviewSettingFilter();
                        }
                        break;
                    }
                case PageType.Compare:
                    {
                        if (!(currentSettingFilter is CompareSettingFilter))
                        {
                            currentSettingFilter = new CompareSettingFilter();
                        }
                        // Only the Compare page refreshes the per-person compare filters. Other
                        // pages leave them as they were.
                        ReInitializeCompareSettingFilter();
                        break;
                    }
                default:
                    {
                        if (!(currentSettingFilter is NullSettingFilter))
                        {
                            currentSettingFilter = new NullSettingFilter();
                        }
                        break;
                    }
            }
            // Open-data types other than Swing, Screens, Blank and Train are not listed in the
            // switch, so they leave the previous open-data filter in place.
            if (this.currentOpenDataSettingFilter == null || this.lastOpenDataType != MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType)
            {
                switch (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType)
                {
                    case OpenDataType.Swing:
                        {
                            this.currentOpenDataSettingFilter = new SwingSettingFilter();
                            break;
                        }
                    case OpenDataType.Screens:
                    case OpenDataType.Blank:
                        {
                            this.currentOpenDataSettingFilter = new ScreenSettingFilter();
                            break;
                        }
                    case OpenDataType.Train:
                        {
                            this.currentOpenDataSettingFilter = new TrainSettingFilter();
                            break;
                        }
                }
            }
            // Model types not listed in the switch below leave the previous model filter in place.
            EnumModelType combinedModelType = AbstractSettingFilter.internalFilter.GetCombinedModelType();
            if (this.currentModelSettingFilter == null || this.lastModelType != combinedModelType)
            {
                switch (combinedModelType)
                {
                    case EnumModelType.None:
                        {
                            this.currentModelSettingFilter = new SwingFullBodySettingFilter();
                            break;
                        }
                    case EnumModelType.UpperBody:
                        {
                            this.currentModelSettingFilter = new SwingUpperBodySettingFilter();
                            break;
                        }
                    case EnumModelType.KinematicSequence:
                        {
                            this.currentModelSettingFilter = new SwingArmOnlySettingFilter();
                            break;
                        }
                    case EnumModelType.Spine:
                        {
                            this.currentModelSettingFilter = new SpineBodySettingFilter();
                            break;
                        }
                }
            }
            // Relinks a level only when it does not already contain the child it needs.
            // RemoveAllChildren before AddFilter leaves the parent with that single child.
            if (!this.currentOpenDataSettingFilter.ContainsFilter(this.currentModelSettingFilter))
            {
                this.currentOpenDataSettingFilter.RemoveAllChildren();
                this.currentOpenDataSettingFilter.AddFilter(this.currentModelSettingFilter);
            }
            if (!this.currentSettingFilter.ContainsFilter(this.currentOpenDataSettingFilter))
            {
                this.currentSettingFilter.RemoveAllChildren();
                this.currentSettingFilter.AddFilter(this.currentOpenDataSettingFilter);
            }
            // The last* fields are compared on the next call to decide whether the open-data and
            // model links must be rebuilt.
            this.lastPageType = MonoSingleton<MainUIContext>.Instance.currentPage;
            this.lastOpenDataType = MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType;
            this.lastModelType = combinedModelType;
        }

        /// <summary>
        /// Replays person 0's options with the new apply user's handedness, allowing a camera
        /// adjustment. The working array is not refiltered here. Any exception is logged and
        /// swallowed, so a bad user record does not break the event dispatch.
        /// </summary>
        public void OnCurrentApplyUserChange()
        {
            try
            {
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser);
            }
            catch (Exception arg)
            {
                Debug.Log(arg.ToString());
            }
        }

        /// <summary>
        /// Added as a second handler on the forward-tilt slots 31..33 and the plane slots 45..49.
        /// It resets the down-line camera only when the option is on, the latch is still set,
        /// adjustment is allowed, and the full body is shown.
        /// </summary>
        private void ResetViewDownLine(int index, bool value, int peopleIndex, bool isRight)
        {
            if (value && this.isMayPeopleDownLine && this.isNeedAdjustPeopleView && MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.AllBody)
            {
                this.cameraViewController.ResetViewDownLine();
                this.isMayPeopleDownLine = false;
            }
        }

        /// <summary>
        /// The same gate as ResetViewDownLine, used for the side-tilt slots 34..37, but it calls
        /// ResetView. Both methods share isMayPeopleDownLine, and slots are replayed in ascending
        /// order. If slots 31 and 34 are both on, the down-line reset from 31 wins and 34 does not
        /// reset the camera.
        /// </summary>
        private void ResetView(int index, bool value, int peopleIndex, bool isRight)
        {
            if (value && this.isMayPeopleDownLine && this.isNeedAdjustPeopleView && MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.AllBody)
            {
                this.cameraViewController.ResetView();
                this.isMayPeopleDownLine = false;
            }
        }

        /// <summary>
        /// Sets the default option values and fills the handler table. The index layout here (0..16
        /// body objects, 17 club visual, 18..23 joints, 24 club, 25..30 lines, 31..37 tilts, 38..43
        /// arm and knee lines, 44..49 planes, 50 nothing) must match the slot ranges used by the
        /// save and compare methods below.
        /// </summary>
        private void InitToggleValues()
        {
            for (int i = 0; i < this.valuesToggles.Length; i++)
            {
                if (i >= 0 && i < 18)
                {
                    this.valuesToggles[i] = true;
                    continue;
                }
                this.valuesToggles[i] = false;
            }
            for (int j = 0; j < this.valuesToggles.Length; j++)
            {
                // Each key 0..50 gets an empty list first, so the Add calls that follow and the
                // refresh loops always find an entry.
                this.toggleValuesHandler[j] = new List<MyToggleValueHandler>();
            }
            // Slots 0..16 share one handler body. It uses its index argument, not the loop
            // variable k, to choose the skeleton id, so each registration acts on its own slot.
            for (int k = 0; k < 17; k++)
            {
                this.toggleValuesHandler[k].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
                {
                    bool r = isRight;
                    MonoSingleton<PeopleShowMag>.Instance.ShowBodysObj(value, SkeletonIdByUIorderID(index, r), peopleIndex);
                });
            }
            this.toggleValuesHandler[17].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.setClubVisual(value);
            });
            // In slots 18..23, isRight picks which side's joints ShowXxx receives.
            this.toggleValuesHandler[18].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                if (isRight)
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowRightElbowJoints(value, peopleIndex);
                }
                else
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowLeftElbowJoints(value, peopleIndex);
                }
            });
            this.toggleValuesHandler[19].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                if (isRight)
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowRightHandJoints(value, peopleIndex);
                }
                else
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowLeftHandJoints(value, peopleIndex);
                }
            });
            this.toggleValuesHandler[20].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                if (isRight)
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowRightNeekJoints(value, peopleIndex);
                }
                else
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowLeftNeekJoints(value, peopleIndex);
                }
            });
            // Slot 21 calls the same pair as slot 20 with the sides reversed: ShowLeftNeekJoints
            // when isRight is true and ShowRightNeekJoints when it is false.
            this.toggleValuesHandler[21].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                if (isRight)
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowLeftNeekJoints(value, peopleIndex);
                }
                else
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowRightNeekJoints(value, peopleIndex);
                }
            });
            this.toggleValuesHandler[22].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowHipJoints(value, peopleIndex);
            });
            this.toggleValuesHandler[23].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                if (isRight)
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowrRightArmJoints(value, peopleIndex);
                }
                else
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowrLeftArmJoints(value, peopleIndex);
                }
            });
            // From here on, several handlers pass peopleIndex == 0 as a bool to ShowXxx rather
            // than passing the index itself.
            this.toggleValuesHandler[24].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowClub(value);
            });
            this.toggleValuesHandler[25].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowKneesLine(value, peopleIndex);
            });
            this.toggleValuesHandler[26].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowThighLine(value, peopleIndex);
            });
            this.toggleValuesHandler[27].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowHipLine(value, peopleIndex);
            });
            this.toggleValuesHandler[28].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowShoulderLine(value, peopleIndex);
            });
            this.toggleValuesHandler[29].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowRibcageLine(value, peopleIndex);
            });
            this.toggleValuesHandler[30].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowHeadLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[31].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowSpineForwardTiltLine(value, peopleIndex);
            });
            // A second handler on the same slot runs after the line handler, in the order added.
            this.toggleValuesHandler[31].Add(ResetViewDownLine);
            this.toggleValuesHandler[32].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowPelvisForwardTiltLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[32].Add(ResetViewDownLine);
            this.toggleValuesHandler[33].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowRibcageForwardTiltLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[33].Add(ResetViewDownLine);
            this.toggleValuesHandler[34].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowSpineLineSideTilt(value, peopleIndex);
            });
            this.toggleValuesHandler[34].Add(ResetView);
            this.toggleValuesHandler[35].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowHipTiltLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[35].Add(ResetView);
            this.toggleValuesHandler[36].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowRibcageTiltLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[36].Add(ResetView);
            this.toggleValuesHandler[37].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowShoulderTiltLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[37].Add(ResetView);
            // The lead wrist line is forced off unless the open data is Swing or Train, whatever
            // the stored option value.
            this.toggleValuesHandler[38].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Swing && MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Train)
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowLeadWristLine(false, peopleIndex);
                }
                else
                {
                    MonoSingleton<PeopleShowMag>.Instance.ShowLeadWristLine(value, peopleIndex);
                }
            });
            this.toggleValuesHandler[39].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowLeadArmAdductionLine(value, peopleIndex);
            });
            this.toggleValuesHandler[40].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowLeadElbowAngleLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[41].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowTrailElbowAngleLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[42].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowLeadKneeAngleLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[43].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleShowMag>.Instance.ShowTrailKneeAngleLine(value, peopleIndex == 0);
            });
            this.toggleValuesHandler[44].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                // Slots 44..49 write the flag directly onto that person's bodyLine. peopleIndex
                // must be a valid index into G_PeopleList.
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleIndex].bodyLine.isShowHeadTransparentCube = value;
            });
            this.toggleValuesHandler[45].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleIndex].bodyLine.isShowTushPlane = value;
            });
            this.toggleValuesHandler[45].Add(ResetViewDownLine);
            this.toggleValuesHandler[46].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleIndex].bodyLine.isShowShaftPlane = value;
            });
            this.toggleValuesHandler[46].Add(ResetViewDownLine);
            this.toggleValuesHandler[47].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleIndex].bodyLine.isShowElbowPlane = value;
            });
            this.toggleValuesHandler[47].Add(ResetViewDownLine);
            this.toggleValuesHandler[48].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleIndex].bodyLine.isShowSquaredShoulderPlane = value;
            });
            this.toggleValuesHandler[48].Add(ResetViewDownLine);
            this.toggleValuesHandler[49].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
                MonoSingleton<PeopleMag>.Instance.G_PeopleList[peopleIndex].bodyLine.isShowTurnedShoulderPlane = value;
            });
            this.toggleValuesHandler[49].Add(ResetViewDownLine);
            // Slot 50 is given an explicit empty handler.
            this.toggleValuesHandler[50].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
            {
            });
            // Any slot still without a handler gets a no-op delegate, so every slot has at least
            // one delegate.
            for (int num = 0; num < this.valuesToggles.Length; num++)
            {
                if (this.toggleValuesHandler[num].Count == 0)
                {
                    this.toggleValuesHandler[num].Add(delegate (int index, bool value, int peopleIndex, bool isRight)
                    {
                    });
                }
            }
        }

        /// <summary>
        /// Writes slots 31..37 as a 7-character string of 0 and 1, for example "1000000" when only
        /// slot 31 is on. IsNeedAdjustTiltsView reads it back from offset 31.
        /// </summary>
        private void SavePreTiltsValues()
        {
            string text = string.Empty;
            for (int i = 31; i < 38; i++)
            {
                text += ((!this.valuesToggles[i]) ? 0 : 1);
            }
            PlayerPrefs.SetString(this.PreTiltsValuesStr, text);
        }

        /// <summary>
        /// Writes slots 44..49 as a 6-character string. The loop stops before 50, so slot 50 is not
        /// saved.
        /// </summary>
        private void SavePreExtrasValues()
        {
            string text = string.Empty;
            for (int i = 44; i < 50; i++)
            {
                text += ((!this.valuesToggles[i]) ? 0 : 1);
            }
            PlayerPrefs.SetString(PreExtrasValuesStr, text);
        }

        /// <summary>
        /// Saves the snapshot that RefreshShowAfterCloseSettingsWnd compares against to decide
        /// whether the camera view needs adjusting.
        /// </summary>
        public void SavePreSettingValues()
        {
            SavePreTiltsValues();
            SavePreExtrasValues();
        }

        /// <summary>
        /// The order matters: rebuild the chain, copy the master values, filter them, then replay
        /// them without camera adjustment. On the Compare page each person gets their own filter
        /// and array, but both take their handedness from CurrentApplyUser.
        /// </summary>
        public void OnPageChange()
        {
            this.ReInitializeSettingFilter();
            resetAllSetting();
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                this.compareFirstSettingFilter.FiltToggle(this.displayValuesToggles1);
                this.compareSencodSettingFilter.FiltToggle(this.displayValuesToggles2);
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
                this.RefreshAllSettingOptionsP2(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
            }
            else
            {
                this.currentSettingFilter.FiltToggle(this.displayValuesToggles1);
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
            }
        }

        /// <summary>
        /// Follows the same steps as OnPageChange, triggered by an open-data type change.
        /// </summary>
        public void OnOpenDataTypeChange()
        {
            this.ReInitializeSettingFilter();
            resetAllSetting();
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                this.compareFirstSettingFilter.FiltToggle(this.displayValuesToggles1);
                this.compareSencodSettingFilter.FiltToggle(this.displayValuesToggles2);
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
                this.RefreshAllSettingOptionsP2(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
            }
            else
            {
                this.currentSettingFilter.FiltToggle(this.displayValuesToggles1);
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
            }
        }

        /// <summary>
        /// The model type argument is ignored. SetTrainModel reads the current state itself.
        /// </summary>
        public void OnModelTypeChange(EnumModelType type)
        {
            this.SetTrainModel();
        }

        public void OnTrainStateChange()
        {
            this.SetTrainModel();
        }

        /// <summary>
        /// Does nothing unless the open data is Train. Otherwise it rebuilds, filters and replays
        /// person 0's options without camera adjustment.
        /// </summary>
        public void SetTrainModel()
        {
            if (MonoSingleton<MainUIContext>.Instance.CurrentOpenDataType != OpenDataType.Train)
            {
                return;
            }
            this.ReInitializeSettingFilter();
            resetAllSetting();
            this.currentSettingFilter.FiltToggle(this.displayValuesToggles1);
            this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, false);
        }

        /// <summary>
        /// Uses the given history user's handedness. On the Compare page it refreshes only the
        /// person that PeopleMag.CurrentPeolpe refers to (IsMain means person 0, otherwise person
        /// 1), with camera adjustment allowed. Other pages refresh person 0 without it.
        /// </summary>
        public void RefreshSettingOptionByHistoryData(UserInfo info)
        {
            resetAllSetting();
            ReInitializeSettingFilter();
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                if (PeopleMag.CurrentPeolpe.IsMain)
                {
                    this.compareFirstSettingFilter.FiltToggle(this.displayValuesToggles1);
                    this.RefreshAllSettingOptionsP1(info);
                }
                else
                {
                    this.compareSencodSettingFilter.FiltToggle(this.displayValuesToggles2);
                    this.RefreshAllSettingOptionsP2(info);
                }
            }
            else
            {
                this.currentSettingFilter.FiltToggle(this.displayValuesToggles1);
                this.RefreshAllSettingOptionsP1(info, false);
            }
            // After the refresh, a full-body down-line camera is returned to its DTL view.
            if (MonoSingleton<CameraMag>.Instance.cameraMode == CameraMode.DownLine && MonoSingleton<CameraMag>.Instance.ShowBodyType == ShowBodyEnum.AllBody)
            {
                MonoSingleton<CameraMag>.Instance.DTLView();
            }
        }

        public void resetAllSetting()
        {
            // Both working arrays are rebuilt from the master values, so a filter that ran earlier
            // does not carry over into the next pass.
            Array.Copy(this.valuesToggles, this.displayValuesToggles1, this.valuesToggles.Length);
            Array.Copy(this.valuesToggles, this.displayValuesToggles2, this.valuesToggles.Length);
        }

        /// <summary>
        /// Filters person 0's working array through the model filter alone, without replaying the
        /// handlers.
        /// </summary>
        private void RefreshTrainObjectBySwingModel()
        {
            this.currentModelSettingFilter.FiltToggle(this.displayValuesToggles1);
        }

        /// <summary>
        /// The camera may be adjusted only when the tilt or extra options differ from the saved
        /// snapshot, or when no snapshot exists. It then refilters the working arrays and replays
        /// them for the people shown on the current page.
        /// </summary>
        public void RefreshShowAfterCloseSettingsWnd()
        {
            bool flag = this.IsNeedAdjustTiltsView();
            bool flag2 = this.IsNeedAdjustExtrasView();
            bool isNeedAdjustPeopleView = flag || flag2;
            resetAllSetting();
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                this.compareFirstSettingFilter.FiltToggle(this.displayValuesToggles1);
                this.compareSencodSettingFilter.FiltToggle(this.displayValuesToggles2);
            }
            else
            {
                this.currentSettingFilter.FiltToggle(this.displayValuesToggles1);
            }
            this.RefreshSettingOptionsByUserData(isNeedAdjustPeopleView);
        }

        /// <summary>
        /// Returns true when no snapshot is stored or the string is empty. Otherwise it compares
        /// each character with valuesToggles[31 + i] and returns true at the first difference.
        /// Saved "1000000" with only slot 31 on gives false, while turning slot 34 on gives true at
        /// i = 3. Any nonzero digit counts as on.
        /// </summary>
        private bool IsNeedAdjustTiltsView()
        {
            string @string = PlayerPrefs.GetString(this.PreTiltsValuesStr);
            if (@string != null && @string != string.Empty)
            {
                int i;
                for (i = 0; i < @string.Length; i++)
                {
                    int num = int.Parse(@string[i].ToString());
                    bool flag = this.valuesToggles[31 + i];
                    if (flag != Convert.ToBoolean(num))
                    {
                        return true;
                    }
                }
                if (i == @string.Length)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Does the same comparison for the extras snapshot, starting at slot 44. Saved "000000"
        /// with slot 46 on returns true at i = 2.
        /// </summary>
        private bool IsNeedAdjustExtrasView()
        {
            string @string = PlayerPrefs.GetString(this.PreExtrasValuesStr);
            if (@string != null && @string != string.Empty)
            {
                int i;
                for (i = 0; i < @string.Length; i++)
                {
                    int num = int.Parse(@string[i].ToString());
                    bool flag = this.valuesToggles[44 + i];
                    if (flag != Convert.ToBoolean(num))
                    {
                        return true;
                    }
                }
                if (i == @string.Length)
                {
                    return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Chooses whose handedness drives each person's refresh. Swing uses CurrentApplyUser.
        /// Review uses CurrentUser when the current person has no club data, and that data's
        /// userInfo when it does. Compare uses each person's own userInfo, falling back to
        /// CurrentApplyUser. Other pages refresh nothing.
        /// </summary>
        public void RefreshSettingOptionsByUserData(bool isNeedAdjustPeopleView)
        {
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, isNeedAdjustPeopleView);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData == null)
            {
                this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentUser, isNeedAdjustPeopleView);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null)
            {
                this.RefreshAllSettingOptionsP1(PeopleMag.CurrentPeolpe.CurrentSwingClubData.userInfo, isNeedAdjustPeopleView);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Compare)
            {
                if (PeopleMag.It.G_PeopleList[0].CurrentSwingClubData != null)
                {
                    this.RefreshAllSettingOptionsP1(PeopleMag.It.G_PeopleList[0].CurrentSwingClubData.userInfo, isNeedAdjustPeopleView);
                }
                else
                {
                    this.RefreshAllSettingOptionsP1(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, isNeedAdjustPeopleView);
                }
                if (PeopleMag.It.G_PeopleList[1].CurrentSwingClubData != null)
                {
                    this.RefreshAllSettingOptionsP2(PeopleMag.It.G_PeopleList[1].CurrentSwingClubData.userInfo, isNeedAdjustPeopleView);
                }
                else
                {
                    this.RefreshAllSettingOptionsP2(Singleton<DataManager>.Instance.usersData.CurrentApplyUser, isNeedAdjustPeopleView);
                }
            }
        }

        /// <summary>
        /// Handedness defaults to true when info is null. Person 1's joints and lines are cleared
        /// first, the camera latch is re-armed, and then every handler for slots 0..50 runs in
        /// ascending order with peopleIndex 1.
        /// </summary>
        private void RefreshAllSettingOptionsP2(UserInfo info, bool adjustPeopleView = true)
        {
            bool flag = true;
            if (info != null)
            {
                flag = info.userBaseInfo.grasp_ClubeStyle;
            }
            bool isRight = flag;
            MonoSingleton<PeopleShowMag>.Instance.ShowJointsLineClearP2();
            this.isNeedAdjustPeopleView = adjustPeopleView;
            this.isMayPeopleDownLine = true;
            for (int i = 0; i < this.displayValuesToggles2.Length; i++)
            {
                using (IEnumerator<MyToggleValueHandler> enumerator = this.toggleValuesHandler[i].GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        MyToggleValueHandler current = enumerator.Current;
                        current(i, this.displayValuesToggles2[i], 1, isRight);
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as RefreshAllSettingOptionsP2 for person 0, reading displayValuesToggles1
        /// and clearing with ShowJointsLineClearP1.
        /// </summary>
        private void RefreshAllSettingOptionsP1(UserInfo info, bool adjustPeopleView = true)
        {
            bool flag = true;
            if (info != null)
            {
                flag = info.userBaseInfo.grasp_ClubeStyle;
            }
            bool isRight = flag;
            MonoSingleton<PeopleShowMag>.Instance.ShowJointsLineClearP1();
            this.isNeedAdjustPeopleView = adjustPeopleView;
            this.isMayPeopleDownLine = true;
            for (int i = 0; i < this.displayValuesToggles1.Length; i++)
            {
                using (IEnumerator<MyToggleValueHandler> enumerator = this.toggleValuesHandler[i].GetEnumerator())
                {
                    while (enumerator.MoveNext())
                    {
                        MyToggleValueHandler current = enumerator.Current;
                        current(i, this.displayValuesToggles1[i], 0, isRight);
                    }
                }
            }
        }

        /// <summary>
        /// Maps UI slots 0..16 to skeleton ids through one table for isRight true and another for
        /// false. Slots 0, 1 and 2 give 0, 6 and 7 in both tables, while slot 3 gives 1 when
        /// isRight is true and 14 when false. Any k outside 0..16 returns 0.
        /// </summary>
        private int SkeletonIdByUIorderID(int k, bool isRight)
        {
            if (isRight)
            {
                if (k == 0)
                {
                    return 0;
                }
                if (k == 1)
                {
                    return 6;
                }
                if (k == 2)
                {
                    return 7;
                }
                if (k == 3)
                {
                    return 1;
                }
                if (k == 4)
                {
                    return 14;
                }
                if (k == 5)
                {
                    return 2;
                }
                if (k == 6)
                {
                    return 4;
                }
                if (k == 7)
                {
                    return 3;
                }
                if (k == 8)
                {
                    return 5;
                }
                if (k == 9)
                {
                    return 16;
                }
                if (k == 10)
                {
                    return 15;
                }
                if (k == 11)
                {
                    return 8;
                }
                if (k == 12)
                {
                    return 10;
                }
                if (k == 13)
                {
                    return 9;
                }
                if (k == 14)
                {
                    return 11;
                }
                if (k == 15)
                {
                    return 12;
                }
                if (k == 16)
                {
                    return 13;
                }
                return 0;
            }
            if (k == 0)
            {
                return 0;
            }
            if (k == 1)
            {
                return 6;
            }
            if (k == 2)
            {
                return 7;
            }
            if (k == 3)
            {
                return 14;
            }
            if (k == 4)
            {
                return 1;
            }
            if (k == 5)
            {
                return 4;
            }
            if (k == 6)
            {
                return 2;
            }
            if (k == 7)
            {
                return 5;
            }
            if (k == 8)
            {
                return 3;
            }
            if (k == 9)
            {
                return 15;
            }
            if (k == 10)
            {
                return 16;
            }
            if (k == 11)
            {
                return 10;
            }
            if (k == 12)
            {
                return 8;
            }
            if (k == 13)
            {
                return 11;
            }
            if (k == 14)
            {
                return 9;
            }
            if (k == 15)
            {
                return 13;
            }
            if (k == 16)
            {
                return 12;
            }
            return 0;
        }
    }
}
