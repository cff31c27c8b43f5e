/*
 * Runs export of history records to a zip archive, and import from one, on a background thread,
 * then reports the outcome on Unity's main thread. AddExportList and UnZipSwingData start a job
 * only when taskState is wait; they store the callback and inputs and switch the state to process.
 * The worker thread sets success or failed when it finishes. Update polls that state each frame,
 * calls the stored callback with true for success, and goes back to wait. Only one job runs at a
 * time, and requests made while busy are dropped.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Threading;
using ICSharpCode.SharpZipLib.Zip;
using zalroVex;
using Client.Skin;
using DG.Tweening;
using Client.Utils;
using UnityEngine;
using UnityEngine.UI;
namespace zalroVex.UI.Pad
{
    public class HistoryDataManager : MonoBehaviour
    {
        /// <summary>
        /// 任务状态
        /// </summary>
        public enum TaskState
        {
            wait,
            process,
            success,
            failed,
        }

        private static HistoryDataManager _instance;
        /// <summary>
        /// 历史排序导入的控制类
        /// </summary>
        public static HistoryDataManager Instance
        {
            get
            {
                // Lookup order: the cached instance, then any existing component in the scene,
                // then a new GameObject named HistoryDataManager carrying a fresh component.
                if (_instance == null)
                {
                    _instance = UnityEngine.Object.FindObjectOfType(typeof(HistoryDataManager)) as HistoryDataManager;
                    if (_instance == null)
                    {
                        GameObject go = new GameObject("HistoryDataManager");
                        _instance = go.AddComponent<HistoryDataManager>();
                    }
                }
                return _instance;
            }
        }

        /// <summary>
        /// 记录当前删除的列表
        /// </summary>
        List<zalroVex.Data.HitConfigData> deleteList = new List<zalroVex.Data.HitConfigData>();
        /// <summary>
        /// 状态枚举
        /// </summary>
        public TaskState taskState;

        /// <summary>
        /// 导出的文件路径
        /// </summary>
        string exportFileName;

        /// <summary>
        /// 导出的线程对象
        /// </summary>
        Thread exportThread;

        /// <summary>
        /// 操作执行后的回调函数
        /// </summary>
        Action<bool> OperateAction;

        // Update is called once per frame
        void Update()
        {
            // Callbacks fire from Update rather than from the worker thread, so they run on the
            // main thread, where Unity objects may be touched.
            switch (taskState)
            {
                case TaskState.wait:
                    break;
                case TaskState.process:
                    break;
                case TaskState.success:
                case TaskState.failed:
                    if (OperateAction != null)
                    {
                        OperateAction(taskState == TaskState.success);
                    }
                    // Resetting to wait is what lets the next export or import start.
                    taskState = TaskState.wait;
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 添加导出列表
        /// </summary>
        public void AddExportList(List<zalroVex.Data.HitConfigData> _deleteList, string Filename, Action<bool> ac)
        {
            // A call made while another job is in process, or still waiting for its callback, is
            // ignored, and its callback is never invoked.
            if (taskState == TaskState.wait)
            {
                taskState = TaskState.process;
                OperateAction = ac;
                exportFileName = Filename;
                deleteList = _deleteList;
                exportThread = new Thread(ExportHitData);
                // As a background thread, the worker does not keep the process alive when the
                // application quits.
                exportThread.IsBackground = true;
                exportThread.Start();
            }
        }

        /// <summary>
        /// 导出击球数据
        /// </summary>
        void ExportHitData()
        {
            bool isSuccess = false;
            // Any exception while creating the file, compressing or closing leaves isSuccess false
            // and ends in failed. The archive uses compression level 6 and a password, and each
            // record's folder is added with an empty entry prefix.
            try
            {
                //文件路径和名称
                string zipFilename = exportFileName;

                //创建一个压缩包文件
                ZipOutputStream zip = new ZipOutputStream(File.Create(zipFilename));
                //压缩等级,压缩比率(较该方法时间)
                zip.SetLevel(6);
                //创建一个压缩包密码
                zip.Password = "<ZIP_PASSWORD>";
                //循环
                for (int i = 0; i < deleteList.Count; i++)
                {
                    //导出数据的路径，zip实例，导出数据的文件名
                    ZipHelper.ZipDirectoryExportSwingData(deleteList[i].GetHitConfigDataDir(), zip, string.Empty);
                }

                //关闭流
                zip.Finish();
                // Finish writes the archive's closing directory before Close releases the file.
                zip.Close();
                isSuccess = true;
            }
            catch
            {
                isSuccess = false;
            }
            if (isSuccess)
            {
                taskState = TaskState.success;
            }
            else
            {
                taskState = TaskState.failed;
            }
        }


        /// <summary>
        /// 添加导入列表
        /// </summary>
        string importPath;
        public void UnZipSwingData(string Filename, Action<bool> ac)
        {
            if (taskState == TaskState.wait)
            {
                taskState = TaskState.process;
                OperateAction = ac;
                importPath = Filename;
                exportThread = new Thread(SyncUnZipSwingData);
                exportThread.IsBackground = true;
                exportThread.Start();
            }
        }

        /// <summary>
        /// 解压缩数据的线程
        /// </summary>
        void SyncUnZipSwingData()
        {
            string zipFilename = importPath;
            string unZipLoc = CommonVariable.PersistentHitDataPath;

            // Extracts into the persistent hit data folder using the same password literal given
            // to exports; the returned boolean alone decides between success and failed.
            bool isSuccess = ZipHelper.UnZip(zipFilename, unZipLoc, "<ZIP_PASSWORD>");
            if (isSuccess)
            {
                taskState = TaskState.success;
            }
            else
            {
                taskState = TaskState.failed;
            }
        }
    }
}
