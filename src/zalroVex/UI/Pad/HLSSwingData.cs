/*
 * Displays one stored swing record in the history list and relays edits on it. The controller
 * calls Initialization with a HitConfigData, its HistoryListControllerSwing and the current list
 * mode. That call fills the title, date, time, club and radar icon, sets up the report and delete
 * checkboxes, and keeps the record for the later handlers. SetHightLight matches the record's
 * swingVersion id against the current person's open record, or else the last opened one, and
 * recolors the texts. Clicks are sent to the parent to play the record, open the title editor,
 * flag the record for deletion or, after a confirmation prompt, generate a report.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Client.Skin;
using Client.Utils;
using ALROVO;


namespace zalroVex.UI.Pad
{
    /// <summary>
    /// 历史排序里面击球数据对应的处理Item脚本
    /// </summary>
    public class HLSSwingData : MonoBehaviour
    {
        [SerializeField]
        Text Title_Text; //击球的描述文本
        [SerializeField]
        Text Date_Text;  //击球数据的日期
        [SerializeField]
        Text time_Text;  //这一次击球的时间 
        [SerializeField]
        Text club_Text; //当前击球的杆头类型
        [SerializeField]
        Image Radar_Img;        //当前数据来源自的雷达
        [SerializeField]
        Image editIcon_Img;     //编辑图片
        [SerializeField]
        Image bg_Img;           //当前这条数据的背景图片
        public Image shadaBg;         //选中高亮的图片
        [SerializeField]
        public EToggle deletePattern;//删除模式的下的toggle
        [SerializeField]
        public EToggle reportTog;//是否已经生成报诘进行表示

        HistoryListControllerSwing parent;  //操作数据列表的主控制类control

        /// <summary>
        /// Stored by the record-based Initialization and read by every handler; a null record
        /// returns before it is assigned, so it keeps its earlier value.
        /// </summary>
        zalroVex.Data.HitConfigData hitdataconfig;   //初始化时赋予当前Item的数据

        //写指定属性的方法
        public zalroVex.Data.HitConfigData HitDateConfig
        {
            get 
            {
                return hitdataconfig;
            }
        }

        #region MonoBehavior

        /// <summary>
        /// 按照提供的数据进行改变
        /// </summary>
        /// <param name="title"></param>
        /// <param name="date"></param>
        /// <param name="time"></param>
        /// <param name="club"></param>
        /// <param name="type"></param>
        public void Initialization(String title, String date, String time, String club, RadarType type)
        {
            // This overload only fills the four texts. It leaves the radar icon, the toggles, the
            // parent and the stored record untouched, so handlers that need those still rely on
            // the record-based overload.
            Title_Text.text = title;
            Date_Text.text = date;
            time_Text.text = time;
            club_Text.text = club;
        }

        
        private void setHighLight(bool isHighLight)
        {
            // Highlighted rows use fixed white text, so the skin components are disabled to stop
            // them from recoloring it.
            if (isHighLight)
            {
                Title_Text.GetComponent<UISkinColor>().enabled = false;
                Date_Text.GetComponent<UISkinColor>().enabled = false;
                time_Text.GetComponent<UISkinColor>().enabled = false;
                club_Text.GetComponent<UISkinColor>().enabled = false;
                Title_Text.color = Color.white;
                Date_Text.color = Color.white;
                time_Text.color = Color.white;
                club_Text.color = Color.white;
            }
            else
            {
                // Under the Sunshine skin the text turns black and the skin components keep
                // whatever enabled state they had; other skins hand the color back to UISkinColor.
                if (SkinManager.instance.CurrentSkin == EnumSkinSetting.Sunshine)
                {
                    Title_Text.color = Color.black;
                    Date_Text.color = Color.black;
                    time_Text.color = Color.black;
                    club_Text.color = Color.black;
                }
                else
                {
                    Title_Text.GetComponent<UISkinColor>().enabled = true;
                    Date_Text.GetComponent<UISkinColor>().enabled = true;
                    time_Text.GetComponent<UISkinColor>().enabled = true;
                    club_Text.GetComponent<UISkinColor>().enabled = true;
                }
            }
        }

        public void Initialization(zalroVex.Data.HitConfigData hg, HistoryListControllerSwing parent,SwingHistoryModel modle)
        {
            // A null record returns before anything is assigned, leaving the row's previous texts,
            // parent and record as they were.
            if (hg == null) return;
            this.parent = parent;

            if (string.IsNullOrEmpty(hg.swingDescTitle))
            {
                Title_Text.text = "No Title";
            }
            else
            {
                Title_Text.text = hg.swingDescTitle;
            }

            // Both texts come from one timestamp: the custom formats give a four-digit year, month
            // and day joined by dashes, and a 24-hour clock with seconds.
            Date_Text.text = hg.time.ToString("yyyy-MM-dd");
            time_Text.text = hg.time.ToString("HH:mm:ss");
            club_Text.text = hg.userInfo.bagInfo.GetCurrentClubName();
            // getRadarNameByType reads its icons from the parent, so the parent has to be assigned
            // before this line runs.
            Radar_Img.sprite = getRadarNameByType(hg.radarType);
            hitdataconfig = hg;

            // Activating and then deactivating the toggle makes Unity run its enable and disable
            // handlers once before its value is set below.
            reportTog.gameObject.SetActive(true); //默认全部显示(因为排序窗口切换挡位后列表不会重返故显示上一模式图标和报算标志左右叠加,故加两行修正)
            reportTog.gameObject.SetActive(false);

            // Calculate, none and unlisted radar types give a null sprite, which hides the icon
            // instead of showing an empty image.
            if (Radar_Img.sprite == null)
            {
                Radar_Img.gameObject.SetActive(false);
            }
            else
            {
                Radar_Img.gameObject.SetActive(true);
            }

            // SetValueNotCallback changes the check mark without running OnClickReport, so loading
            // a row never opens the report prompt; tour swings go through neither branch.
            if (hg.isGenerateReport && !hg.isTourSwing)
            {
                reportTog.SetValueNotCallback(true);
            }
            else if (!hg.isTourSwing)
            {
                reportTog.interactable = true;
                reportTog.SetValueNotCallback(false);
            }

            // Tour swings and the Compare page get the report toggle deactivated here.
            if (hg.isTourSwing || MainUIContext.Instance.currentPage == PageType.Compare)
            {
                reportTog.gameObject.SetActive(false);
            }

            // The optional UToggleSupplement is refreshed after the value and visibility changes
            // so that its visuals follow them.
            UToggleSupplement ts = reportTog.GetComponent<UToggleSupplement>();
            if(ts != null)
            {
                ts.RefreshVis();
            }
            // In delete mode the checkbox shows the record's isDelete flag, so delete picks
            // survive a rebuild of the list; modes other than delete and normal leave the checkbox
            // as it was.
            if (modle == SwingHistoryModel.delete)
            {
                deletePattern.gameObject.SetActive(true);
                deletePattern.SetValueNotCallback(HitDateConfig.isDelete);
            }
            else if (modle == SwingHistoryModel.normal)
            {
                deletePattern.gameObject.SetActive(false);
            }
        }

        /// <summary>
        /// 删除指定的击球数据
        /// </summary>
        public void DeleteTheSwingData()
        {
            if (hitdataconfig != null)
            {
                //解决删除中奇奇怪怪的Bug
                zalroVex.Data.HitConfigData data = hitdataconfig;
                // The version bump and the DELETE state are written to the swing mapping before
                // the folder is removed, so the mapping records the deletion even if the directory
                // delete throws.
                data.swingVersion.IncreaseVersionNumber();
                data.swingVersion.state = SyncDataProcesState.DELETE;
                zalroVex.Data.DataManager.Instance.WriteSwingMapping(data);
                //修改方式为删除
                //根据目录删除指定的东西
                string strDir = data.GetHitConfigDataDir();
                DirectoryInfo info = new DirectoryInfo(strDir);
                // Delete(true) removes the folder together with all of its files and subfolders.
                info.Delete(true);
            }
        }

        #endregion

        #region Operation Fucntion

        //通过传入当前的击球类型返回雷达的类型

        /// <summary>
        ///  通过传入当前的击球类型返回雷达的类型
        /// </summary>
        /// <param name="radarType"></param>
        /// <returns></returns>
        private Sprite getRadarNameByType(RadarType radarType)
        {
            // FilghtScope and TrackMan reuse the icon sprites held by the parent; every other
            // value yields null.
            switch (radarType)
            {
                case RadarType.FilghtScope://返回FilgtScope的图标
                    return parent.FlightScopeIcon.sprite;
                case RadarType.TrackMan://返回Trackman的图标
                    return parent.TrackManIcon.sprite;
                case RadarType.Calculate://返回计算出来的图标
                    return null;
                case RadarType.none://返回为空的图标
                    return null;
                default:
                    break;
            }
            return null;
        }

        /// <summary>
        /// 判断传入的击球数据是否为当前拥有的groupInfo
        /// </summary>
        /// <param name="currentConfig"></param>
        /// <returns></returns>
        private bool JudgeSameHitDataconfig(zalroVex.Data.HitConfigData currentConfig)
        {
            // The current person's open record takes precedence. The last opened record is checked
            // only when there is no current person or that person has no open record. Records are
            // matched by swingVersion id alone.
            if (PeopleMag.Instance.GetCurrentPeople() != null && PeopleMag.Instance.GetCurrentPeople().CurrentHitConfigData != null)
            {
                if (currentConfig.swingVersion.id == PeopleMag.Instance.GetCurrentPeople().CurrentHitConfigData.swingVersion.id)
                {
                    return true;
                }
            }
            else
            {
                if (MainUIContext.Instance.LastOpenHitConfigData != null && currentConfig.swingVersion.id == MainUIContext.Instance.LastOpenHitConfigData.swingVersion.id)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// 设置Highlight属性
        /// </summary>
        public void SetHightLight()
        {
            // Only a matching row gets its shade color set here; setHighLight then applies white
            // text or skin text colors either way.
            bool isHighLight = JudgeSameHitDataconfig(hitdataconfig);
            if (isHighLight)
            {
                //这里设置的Hightlight的颜色是和当前的颜色属性一样的
                shadaBg.color = parent.GetColorFromExcel("HistoryListSort.SwingdataItem.CheckImage");
            }

            setHighLight(isHighLight);
        }

        /// <summary>
        /// 点击选中这条数据
        /// </summary>
        public void OnClickSelectItem()
        {
            if (parent != null)
            {
                parent.PlayThisData(hitdataconfig);
            }
        }

        /// <summary>
        /// 点击编辑标题
        /// </summary>
        public void OnClickEditTitle()
        {
            //当前状态必须为普通状态
            if (parent.swingHistroyModel != SwingHistoryModel.normal) return;

            if (parent != null)
            {
                //打开输入框界面

                //准备需要的类型给输入框界面
                CommentTagMag.Instance.currentHitConfigData = hitdataconfig;     //点击赋予当前编辑框的需要提供的类型
                // CommentTagMag receives the record, the edit type and this list before the
                // comment window opens, so the window knows what to edit and which list opened it.
                CommentTagMag.Instance.commentEditType = CommentEditType.HistList;    //当前编辑框的状态设置
                CommentTagMag.Instance.currentOpenSwingListWND = parent;
                Client.Utils.ApplicationUI.GetInstance().openWindowObject(WINDOWOBJECT_TYPE.IP_SIMPLECOMMENTWINDOW, SHOW_EFFECT.ZOOM, true, true);    //打开输入框编辑模式窗口
            }

        }

        /// <summary>
        /// 点击是否生成报告
        /// </summary>
        public void OnClickReport(bool isCheck)
        {
            // Unchecking a row that already has a report snaps the toggle back on and asks for
            // confirmation. Checking a row without a report asks directly. Any other combination
            // does nothing. Both cases open the same prompt with the same handlers.
            if (hitdataconfig.isGenerateReport==true&&isCheck==false)
            {
                reportTog.isOn = true;
                PromptManager.GetInstance().ShowPrompt(5047, OnClickUserMessageBox_Check, OnClickUserMessageBox_Cancel);
            }
            else if (this.hitdataconfig.isGenerateReport ==false && isCheck == true)
            {
               
                PromptManager.GetInstance().ShowPrompt(5047, OnClickUserMessageBox_Check, OnClickUserMessageBox_Cancel);
            }
        }

        public IEnumerator OnClickUserMessageBox_Check(object o)
        {
            // Confirming closes the list window through the parent and then starts snapshot
            // generation for this record, with the outcome delivered to GenerateReportResult.
            parent.OnClickCloseButton();
            PritaTix.client.GetSwingDataSnapshot.Instances.GenerateSnapShot(this.hitdataconfig, GenerateReportResult);
            yield break;
        }

        public void GenerateReportResult(bool isSuccess)
        {
        }

        public IEnumerator OnClickUserMessageBox_Cancel(object o)
        {
            reportTog.isOn = false;
            yield break;
        }


        /// <summary>
        /// 点击删除Toggle
        /// </summary>
        /// <param name="isCheck"></param>
        public void OnClickDeleteTog(bool isCheck)
        {
            // The parent is notified before isDelete changes, so anything it reads from this
            // record during that call still sees the previous value.
            if (parent != null)
            {
                //通知父亲玩家操作了删除选择
                parent.ExaminePlayerNameDeletTog();

                //还要额外对当前击球数据的属性进行记录
                HitDateConfig.isDelete = isCheck;
            }
        }

        #endregion

    }
}
