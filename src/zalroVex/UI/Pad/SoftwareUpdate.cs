/*
 * Shows a software-update prompt and can download and launch the installer. setContent stores the
 * URL, release text and version name that the buttons use later. Some buttons hand the download to
 * other managers and close the window. LoadUpdatestVersion either downloads the installer into
 * CommonVariable.UpdatestzalroVexProPath, or, if that file already exists, runs simulated
 * progress. While isShowSlider is set, Update copies progress onto the slider every frame. When
 * loading finishes, the window is destroyed, the "isNeedUpdateSoft" preference is removed, the
 * installer is started and the application quits.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using DG.Tweening;
using PritaTix.client;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace zalroVex.UI.Pad
{
    public class SoftwareUpdate : MonoBehaviour
    {
        public Text content;
        public Image boxCollider;
        public Text LaterReminder;
        public Text CurrentVersion;
        public RectTransform MainPanel;
        public Slider Loadprogreess;
        public Text rationDownLoad;
        public Text EndTip;
        public Text tempTxt;

        /// <summary>
        /// Turns on Update's progress display; set by DownLoadUITips and cleared when loading ends.
        /// </summary>
        private bool isShowSlider = false;

        /// <summary>
        /// Simulated progress from 0.01 to 1.00, shown while no real download exists.
        /// </summary>
        private float tempRation = 0;

        /// <summary>
        /// Non-null only once a real download has started. Update uses it to pick real progress
        /// over tempRation.
        /// </summary>
        private WWW wDownLoad;

        private string newVersionStrPath = string.Empty;

        private string VersionInfo = string.Empty;

        private string VersionName = string.Empty;

        private void Start()
        {

        }

        public void setContent(string url, string VersionInfo, string VersionName)
        {
            EndTip.gameObject.SetActive(false);
            Loadprogreess.gameObject.SetActive(false);

            // On the Tutorial page boxCollider is left as it is; on every other page it is
            // activated.
            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Tutorial)
            {

            }
            else
            {
                boxCollider.gameObject.SetActive(true);
            }

            newVersionStrPath = url;
            this.VersionInfo = VersionInfo;
            this.VersionName = VersionName;

            var Pattern = "EOF";
            // Splits case-insensitively on "EOF" and puts each part on its own line. For example,
            // "a EOF b" gives "a " and " b", which become "a \r\n b\r\n". Text with no "EOF"
            // yields one part, so end stays empty and tempTxt is cleared.
            string[] result = Regex.Split(VersionInfo, Pattern, RegexOptions.IgnoreCase);

            string end = string.Empty;
            if (result.Length > 1)
            {
                for (int i = 0; i < result.Length; i++)
                {
                    end += result[i] + "\r\n";
                }
            }

            tempTxt.text = end;
        }

        public void setContetnDirectDownLoad(string url, string VersionInfo, string VersionName)
        {
            setContent(url, VersionInfo, VersionName);
            // Skips the prompt: the main panel is hidden and the download starts without the scale
            // animation.
            MainPanel.gameObject.SetActive(false);

            LoadUpdatestVersion(false);
        }

        public void OnClickOpenUrl()
        {
            Singleton<ApplicationUI>.Instance.closeWindowObject(WINDOWOBJECT_TYPE.IP_STUDENTMODETYPEBOX);

            MonoSingleton<MainUIContext>.Instance.currentPage = PageType.Tutorial;

            // The download is handed to SoftWareUpdateComment after the page is switched to
            // Tutorial, and then this window closes.
            SoftWareUpdateComment.Instance.LoadUpadateSoftWareProscenium(newVersionStrPath, CommonVariable.UpdatestzalroVexProPath, VersionName);

            OnClickCoseWnd();
        }

        public void OnClickRemind()
        {
            BgNetManagerSimple.Instances.LoadUpadateSoftWare(newVersionStrPath, CommonVariable.UpdatestzalroVexProPath, VersionName);

            if (MonoSingleton<MainUIContext>.Instance.currentPage == PageType.Tutorial)
            {
                OnClickCoseWnd();
            }
            else
            {
                string MywingPasUpdataData = "zalroVexProUpdateDelay";
                // Outside the tutorial the stored delay date moves 7 days later, so a delay at day
                // D becomes D+7. It is saved as DateTime text under "zalroVexProUpdateDelay".
                BgNetManagerSimple.Instances.zalroVexProUpdateDelay = BgNetManagerSimple.Instances.zalroVexProUpdateDelay.AddDays(7);
                PlayerPrefs.SetString(MywingPasUpdataData, BgNetManagerSimple.Instances.zalroVexProUpdateDelay.ToString());

                OnClickCoseWnd();
            }
        }

        public void LoadUpdatestVersion(bool isAnimation = true)
        {
            string dataPath = CommonVariable.UpdatestzalroVexProPath;

            // The local name shadows the field. A version "2.1" gives "<dataPath>/2.1.exe", and an
            // empty version gives "LatestVersion.exe".
            string VersionName = this.VersionName + ".exe";

            if (string.IsNullOrEmpty(this.VersionName))
            {
                VersionName = "LatestVersion.exe";
            }

            string path = dataPath + "/" + VersionName;

            /************开始实现下载文件前要做的处理************/

            if (!Directory.Exists(dataPath) || !File.Exists(path))
            {
                // The directory is created before the download so File.WriteAllBytes has a place
                // to write. An existing installer file is reused, with progress only simulated.
                if (!Directory.Exists(dataPath))
                    Directory.CreateDirectory(dataPath);

                DownLoadUITips(isAnimation);
                StartCoroutine(loadSoftwareFromNet(path, true));
            }
            else
            {
                Debug.Log("本地存在最新的安装包，程序进入虚假下载" + Time.time);
                DownLoadUITips(isAnimation);
                StartCoroutine(loadSoftwareFromNet(path, false));
            }
        }

        /// <summary>
        /// 跟新界面进入等待，并且启动进度条反馈
        /// </summary>
        public void DownLoadUITips(bool isAnimation = true)
        {
            if (isAnimation)
            {
                // With animation, the panel squashes to zero height over 0.2 s, and the slider
                // appears only when that tween completes. Until then Update shows nothing.
                MainPanel.DOScaleY(0, 0.2f).OnComplete(() =>
                {
                    Loadprogreess.gameObject.SetActive(true);
                    Loadprogreess.value = 0;
                    isShowSlider = true;
                });
            }
            else
            {
                MainPanel.gameObject.SetActive(false);
                Loadprogreess.gameObject.SetActive(true);
                Loadprogreess.value = 0;
                isShowSlider = true;
            }
        }

        private void Update()
        {
            if (wDownLoad != null && isShowSlider)
            {
                Loadprogreess.value = wDownLoad.progress;
                // Real progress is rounded, so 0.675 shows "68%". Simulated progress is floored.
                rationDownLoad.text = Mathf.RoundToInt(Loadprogreess.value * 100) + "%";
            }

            if (wDownLoad == null && isShowSlider)
            {
                Loadprogreess.value = tempRation;
                rationDownLoad.text = Mathf.FloorToInt(tempRation * 100) + "%";
            }
        }

        IEnumerator loadSoftwareFromNet(string path, bool isRealDownLoad)
        {
            if (isRealDownLoad)
            {
                wDownLoad = new WWW(newVersionStrPath);
                // Yielding on the WWW resumes when the request finishes. EndTip is shown whether
                // or not it succeeded.
                yield return wDownLoad;

                EndTip.gameObject.SetActive(true);
                
                if (wDownLoad.isDone)
                {
                    if (string.IsNullOrEmpty(wDownLoad.error))
                    {
                        File.WriteAllBytes(path, wDownLoad.bytes);
                        Debug.Log("从网络下载最新成功 " + Time.time);
                    }
                    else
                    {
                        Debug.Log("从网络下载最新文件失败" + wDownLoad.error + Time.time);
                        // On error a prompt is shown and the window closes, and the coroutine ends
                        // before anything is launched.
                        Singleton<PromptManager>.Instance.ShowPrompt(5040);
                        isShowSlider = false;
                        OnClickCoseWnd();
                        yield break;
                    }

                    isShowSlider = false;
                }
            }
            else
            {
                // 100 steps of 0.02 s of scaled time take about two seconds; EndTip appears at
                // step 70.
                for (int i = 1; i < 101; i++)
                {
                    tempRation = i / 100.0f;
                    if (i == 70)
                    {
                        EndTip.gameObject.SetActive(true);
                    }
                    yield return new WaitForSeconds(0.02f);
                }

                isShowSlider = false;
            }

            // Destroy takes effect at the end of the frame, and no yield follows, so the launch
            // and quit below still run.
            Destroy(this.gameObject);
            Debug.Log("After the download completes, the installation starts....");

            Debug.Log(path);

            PlayerPrefs.DeleteKey("isNeedUpdateSoft");

            System.Diagnostics.Process.Start(path);

            Application.Quit();
        }

        public void OnClickCloseDirect()
        {
            // Hands the download to BgNetManagerSimple and closes the window without moving the
            // delay date.
            BgNetManagerSimple.Instances.LoadUpadateSoftWare(newVersionStrPath, CommonVariable.UpdatestzalroVexProPath, VersionName);
            OnClickCoseWnd();
        }

        public void OnClickCoseWnd()
        {
            Destroy(this.gameObject);
        }

        void ls()
        {
            Loadprogreess.gameObject.SetActive(true);
            Loadprogreess.value = 0;
            isShowSlider = true;
        }
    }
}
