/*
 * Decides which entries of a fixed-position list of body-display toggles the user may use, based
 * on the configured model type, the current page and the swing data of the loaded people.
 * Filt(IList) first makes every toggle interactable, then disables a fixed set of indices through
 * FiltSpine, FiltUpperBody or FiltArmOnly. GetCombinedModelType repeats the same page and model
 * checks to report which restriction applies. The bool[] overload and the *Display methods clear
 * the same index sets in a flag array, in place. The Enable* methods show or hide the toggles at
 * positions 17, 24 and 38, and every method relies on callers passing toggles in the same order
 * with enough entries.
 */
using System.Collections.Generic;
using System.Linq;
using Client.Utils;
using zalroVex.UI.Pad;

namespace UI.Pad.Swing
{
    /// <summary>
    /// 五种线框显示内容控制
    /// </summary>
    public class ShowBodySettingFilter
    {
        /// <summary>
        /// 增加限制
        /// </summary>
        public void Filt(IList<UnityEngine.UI.Toggle> toggles)
        {
            // A null or empty list returns before any toggle is touched, so the states left by an
            // earlier call stay as they were.
            if (toggles == null || toggles.Count <= 0)
            {
                return;
            }

            // Resetting every toggle first is what lets a later call lift a restriction: switching
            // from the arm-only model to the upper-body model would otherwise leave indices such
            // as 0 or 3 disabled.
            foreach (var item in toggles)
            {
                item.interactable = true;
            }

            // Spine is decided from the client setting alone, whatever the page, and returns at
            // once so no other filter adds to its set.
            if(ClientConfig.modelType == EnumModelType.Spine )
            {
                FiltSpine(toggles);
                return;
            }

            // A restriction applies either on the Swing page using the client's configured model,
            // or on the Review page using the model stored in the current person's swing data; the
            // null check means Review without loaded data gets no filter.
            if ((ClientConfig.modelType == EnumModelType.KinematicSequence && MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing)
                || ( MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null && PeopleMag.CurrentPeolpe.CurrentSwingClubData.modelType == EnumModelType.KinematicSequence))
            {
                FiltArmOnly(toggles);
            }
            else if ((ClientConfig.modelType == EnumModelType.UpperBody && MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing)
                || (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null && PeopleMag.CurrentPeolpe.CurrentSwingClubData.modelType == EnumModelType.UpperBody))
            {
                FiltUpperBody(toggles);
            }
            else if (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Compare)
            {
                // In Compare, the two people at G_PeopleList[0] and [1] are combined into one
                // model, so the list must hold at least two entries.
                var modelType = EnumModelType.None;
                // Any None result wins: both people without data, or either one whose data is
                // marked None, leaves every toggle enabled after the reset.
                if ((MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData == null
                     && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData == null)
                    || (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null &&MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.None)
                    || (MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData != null &&MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.None))
                {
                    modelType = EnumModelType.None;
                }
                else if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.UpperBody
                         || MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.UpperBody)
                {
                    // UpperBody takes priority over KinematicSequence, so person 0 on UpperBody
                    // with person 1 on KinematicSequence gets the upper-body filter; a person with
                    // null data does not block the other, e.g. null plus UpperBody gives
                    // UpperBody.
                    modelType = EnumModelType.UpperBody;
                }
                else if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.KinematicSequence
                         || MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.KinematicSequence)
                {
                    modelType = EnumModelType.KinematicSequence;
                }

                // If modelType is still None, no filter runs and all toggles stay interactable
                // from the reset above.
                if (modelType == EnumModelType.UpperBody)
                {
                    FiltUpperBody(toggles);
                }
                else if (modelType == EnumModelType.KinematicSequence)
                {
                    FiltArmOnly(toggles);
                }
            }
        }

        /// <summary>
        /// 取当前的显示类型
        /// </summary>
        public EnumModelType GetCombinedModelType()
        {
            // Unlike Filt, Spine is reported only on the Swing page; with Spine configured on
            // another page, the checks below still run and can return a model taken from Review or
            // Compare data.
            if (ClientConfig.modelType == EnumModelType.Spine && MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Swing)
            {
                return ClientConfig.modelType;
            }

            if ((ClientConfig.modelType == EnumModelType.KinematicSequence && MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing)
                || (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null && PeopleMag.CurrentPeolpe.CurrentSwingClubData.modelType == EnumModelType.KinematicSequence))
            {
                return EnumModelType.KinematicSequence;
            }

            if ((ClientConfig.modelType == EnumModelType.UpperBody && MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing)
                || (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null && PeopleMag.CurrentPeolpe.CurrentSwingClubData.modelType == EnumModelType.UpperBody))
            {
                return EnumModelType.UpperBody;
            }

            if (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Compare)
            {
                // Same combination rule as in Filt: None outranks UpperBody, which outranks
                // KinematicSequence.
                var modelType = EnumModelType.None;

                if ((MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData == null
                     && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData == null)
                    || (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.None)
                    || (MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.None))
                {
                    modelType = EnumModelType.None;
                }
                else if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.UpperBody
                         || MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.UpperBody)
                {
                    modelType = EnumModelType.UpperBody;
                }
                else if (MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[0].CurrentSwingClubData.modelType == EnumModelType.KinematicSequence
                         || MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData != null && MonoSingleton<PeopleMag>.Instance.G_PeopleList[1].CurrentSwingClubData.modelType == EnumModelType.KinematicSequence)
                {
                    modelType = EnumModelType.KinematicSequence;
                }

                return modelType;
            }

            // Pages other than Swing, Review and Compare, and unmatched model settings, report
            // None.
            return EnumModelType.None;
        }
        /// <summary>
        /// 开启挥杆相关toggle
        /// </summary>
        public void EnableSwingToggle(IList<UnityEngine.UI.Toggle> toggles)
        {
            // Only an empty list is screened out; positions 17, 24 and 38 are read directly, so
            // the list needs at least 39 entries.
            if(toggles == null || toggles.Count == 0)
            {
                return;
            }

            // Null slots are skipped, so a list with gaps at these positions is accepted.
            if (toggles[17] != null)
            {
                toggles[17].gameObject.SetActive(true);
            }
            if (toggles[24] != null)
            {
                toggles[24].gameObject.SetActive(true);
            }
            if (toggles[38] != null)
            {
                toggles[38].gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 关闭挥杆相关toggle
        /// </summary>
        public void EnableScreenToggle(IList<UnityEngine.UI.Toggle> toggles)
        {
            if (toggles == null || toggles.Count == 0)
            {
                return;
            }
            // Hides the same three toggles that EnableSwingToggle and EnableTrainToggle show.
            if (toggles[17] != null)
            {
                toggles[17].gameObject.SetActive(false);
            }
            if (toggles[24] != null)
            {
                toggles[24].gameObject.SetActive(false);
            }
            if (toggles[38] != null)
            {
                toggles[38].gameObject.SetActive(false);
            }
        }
        /// <summary>
        /// 开启练习的toggle
        /// </summary>
        public void EnableTrainToggle(IList<UnityEngine.UI.Toggle> toggles)
        {
            if (toggles == null || toggles.Count == 0)
            {
                return;
            }
            if (toggles[17] != null)
            {
                toggles[17].gameObject.SetActive(true);
            }
            if (toggles[24] != null)
            {
                toggles[24].gameObject.SetActive(true);
            }
            if (toggles[38] != null)
            {
                toggles[38].gameObject.SetActive(true);
            }
        }
        /// <summary>
        /// 只显示上肢
        /// </summary>
        public void FiltUpperBody(IList<UnityEngine.UI.Toggle> toggles)
        {
            // Disables positions 11 to 16 plus 20, 21, 25, 26, 42, 43 and 45, so the list needs at
            // least 46 entries; nothing is re-enabled here, so Filt's reset must run first to get
            // a clean set.
            for (int i = 11; i <= 16; i++)
            {
                toggles.ElementAt(i).interactable = false;
            }
            toggles.ElementAt(20).interactable = false;
            toggles.ElementAt(21).interactable = false;
            toggles.ElementAt(25).interactable = false;
            toggles.ElementAt(26).interactable = false;
            toggles.ElementAt(42).interactable = false;
            toggles.ElementAt(43).interactable = false;
            toggles.ElementAt(45).interactable = false;
        }
        /// <summary>
        /// 只显示脊柱
        /// </summary>
        public void FiltSpine(IList<UnityEngine.UI.Toggle> toggles)
        {
            // Same set as FiltUpperBody except that position 45 stays interactable.
            for (int i = 11; i <= 16; i++)
            {
                toggles.ElementAt(i).interactable = false;
            }
            toggles.ElementAt(20).interactable = false;
            toggles.ElementAt(21).interactable = false;
            toggles.ElementAt(25).interactable = false;
            toggles.ElementAt(26).interactable = false;
            toggles.ElementAt(42).interactable = false;
            toggles.ElementAt(43).interactable = false;
        }
        /// <summary>
        /// 只显示手臂
        /// </summary>
        public void FiltArmOnly(IList<UnityEngine.UI.Toggle> toggles)
        {
            // The widest set: positions 0, 3, 4, 6, 8, 10 to 16, 18, 20, 21, 23, 25, 26, 28, 30,
            // 37, 41 to 45 and 47 to 49, so the list needs at least 50 entries.
            toggles.ElementAt(0).interactable = false;
            toggles.ElementAt(3).interactable = false;
            toggles.ElementAt(4).interactable = false;
            toggles.ElementAt(6).interactable = false;
            toggles.ElementAt(8).interactable = false;
            for (int i = 10; i <= 16; i++)
            {
                toggles.ElementAt(i).interactable = false;
            }
            toggles.ElementAt(18).interactable = false;
            toggles.ElementAt(20).interactable = false;
            toggles.ElementAt(21).interactable = false;
            toggles.ElementAt(23).interactable = false;
            toggles.ElementAt(25).interactable = false;
            toggles.ElementAt(26).interactable = false;
            toggles.ElementAt(28).interactable = false;
            toggles.ElementAt(30).interactable = false;
            toggles.ElementAt(37).interactable = false;
            toggles.ElementAt(41).interactable = false;
            toggles.ElementAt(42).interactable = false;
            toggles.ElementAt(43).interactable = false;
            toggles.ElementAt(44).interactable = false;
            toggles.ElementAt(45).interactable = false;
            toggles.ElementAt(47).interactable = false;
            toggles.ElementAt(48).interactable = false;
            toggles.ElementAt(49).interactable = false;
        }

        /// <summary>
        /// 另外一种方式
        /// </summary>
        public bool[] Filt(bool[] toggles)
        {
            // Null or empty input is returned as is, so callers can use the result without a
            // separate check.
            if (toggles == null || toggles.Length <= 0)
            {
                return toggles;
            }

            // Same Swing and Review checks as Filt(IList), but there is no Spine or Compare branch
            // here: those cases fall through and return the array unchanged.
            if ((ClientConfig.modelType == EnumModelType.KinematicSequence && MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing)
                || (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null && PeopleMag.CurrentPeolpe.CurrentSwingClubData.modelType == EnumModelType.KinematicSequence))
            {
                return FiltArmOnlyDisplay(toggles);
            }
            else if ((ClientConfig.modelType == EnumModelType.UpperBody && MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Swing)
                || (MonoSingleton<MainUIContext>.Instance.currentPage == zalroVex.UI.Pad.PageType.Review && PeopleMag.CurrentPeolpe.CurrentSwingClubData != null && PeopleMag.CurrentPeolpe.CurrentSwingClubData.modelType == EnumModelType.UpperBody))
            {
                return FiltUpperBodyDisplay(toggles);
            }

            // Entries are only ever cleared, never set back to true, so the result depends on the
            // flags the caller passes in.
            return toggles;
        }
        /// <summary>
        /// 只显示上肢
        /// </summary>
        public bool[] FiltUpperBodyDisplay(bool[] toggles)
        {
            // temp is the same array reference, so the caller's array is changed and the returned
            // value is that same array.
            var temp = toggles;

            for (int i = 11; i <= 16; i++)
            {
                temp[i] = false;
            }
            temp[20] = false;
            temp[21] = false;
            temp[25] = false;
            temp[26] = false;
            temp[42] = false;
            temp[43] = false;
            temp[45] = false;

            return temp;
        }
        /// <summary>
        /// 只显示手臂
        /// </summary>
        public bool[] FiltArmOnlyDisplay(bool[] toggles)
        {
            // Same in-place rule; the cleared positions match FiltArmOnly one for one.
            var temp = toggles;
            temp[0] = false;
            temp[3] = false;
            temp[4] = false;
            temp[6] = false;
            temp[8] = false;
            for (int i = 10; i <= 16; i++)
            {
                temp[i] = false;
            }
            temp[18] = false;
            temp[20] = false;
            temp[21] = false;
            temp[23] = false;
            temp[25] = false;
            temp[26] = false;
            temp[28] = false;
            temp[30] = false;
            temp[37] = false;
            temp[41] = false;
            temp[42] = false;
            temp[43] = false;
            temp[44] = false;
            temp[45] = false;
            temp[47] = false;
            temp[48] = false;
            temp[49] = false;

            return temp;
        }
        /// <summary>
        /// 只显示脊柱
        /// </summary>
        public bool[] FiltSpineOnlyDisplay(bool[] toggles)
        {
            // Starts from the arm-only set, then also clears 5, 7, 9, 19 and 38 to 40; the
            // caller's array carries both sets afterwards.
            var temp = FiltArmOnlyDisplay(toggles);
            temp[5] = false;
            temp[7] = false;
            temp[9] = false;
            temp[19] = false;
            temp[38] = false;
            temp[39] = false;
            temp[40] = false;

            return temp;
        }
    }
}
