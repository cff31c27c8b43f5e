/*
 * Test harness that loads swing club data into a static field and tries out RectTransform
 * placement with AssetCacheUtils. "Load Data" asks DataManager for the first hit config's swing
 * file; the reader callback builds the data, rewrites the file when its version differs, and
 * stamps each hit frame with an index and a time. The numbered buttons pass rectrans1 or rectrans2
 * together with addRect to AddChildRecTransform, or switch addRect's GameObject off and on. The "
 * === " button starts a coroutine that waits and then fetches the asset cache singleton.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using zalroVex;
using zalroVex.Data;
using zalroVex.UI;
using zalroVex.UI.Pad;
using UnityEngine;
using Client.Utils;
using zalroVex.Graph;
using Client.MiniJson.Extension;

public class testUICache : MonoBehaviour
{

    public HitConfigData CurrentHitConfigData;

    public ScrollCurveGraphItem _item;
    /// <summary>
    /// Static, so the loaded data is shared by all instances and reachable without a reference to
    /// this component.
    /// </summary>
    public static SwingClubData swingClubData;

    public RectTransform rectrans1;
    public RectTransform rectrans2;
    public RectTransform addRect;

    void Start()
    {
    }

    void OnGUI()
    {
        if (GUILayout.Button(" Load Data"))
        {
            // Uses the DataManager singleton directly, since Start does no setup here; indexing an
            // empty list throws before the null check.
            CurrentHitConfigData = Singleton<DataManager>.Instance.HitConfigDataList[0];
            if (CurrentHitConfigData != null)
            {
                Singleton<DataManager>.Instance.AsyncReadSwingClubData(CurrentHitConfigData, OnSwingClubDataReaderEventStatus);
            }
            else
            {
                Debug.LogError("CurrentHitConfigData is null");
            }
        }

        if (GUILayout.Button(" === "))
        {
            // StartCoroutine runs the coroutine on this component, so it stops if the GameObject
            // is disabled or destroyed.
            StartCoroutine(OnClickStartAssetLoad());
        }

        if (GUILayout.Button(" ===1 "))
        {
            AssetCacheUtils.AddChildRecTransform(rectrans1, addRect);
        }

        if (GUILayout.Button(" ===2 "))
        {
            AssetCacheUtils.AddChildRecTransform(rectrans2, addRect);
        }

        if (GUILayout.Button(" ===3 "))
        {
            addRect.gameObject.SetActive(false);
        }

        if (GUILayout.Button(" ===4 "))
        {
            addRect.gameObject.SetActive(true);
        }


    }


    IEnumerator OnClickStartAssetLoad()
    {
        // Unity treats a yielded value that is not a yield instruction as a one-frame wait, so 60
        // delays one frame, not 60 frames or seconds.
        yield return 60;
        // Only fetches the instance into a local.
        AssetsCacheMananager manager = MonoSingleton<AssetsCacheMananager>.Instance;
    }

    #region Load Item  SwingData
    /// <summary>
    /// 读取CurrentShotData
    /// </summary>
    /// <param name="fname"></param>
    /// <param name="dtype"></param>
    /// <param name="status"></param>
    /// <param name="data"></param>
    public void OnSwingClubDataReaderEventStatus(String fname, FileDataType dtype, FileTaskStatus status, System.Object data)
    {
        // Only Success does work; the other states are ignored.
        switch (status)
        {
            case FileTaskStatus.Progressing:
                break;
            case FileTaskStatus.Success:
                if (fname.Equals(CurrentHitConfigData.GetSwingDataFileName()) || fname.Equals(CurrentHitConfigData.GetEncryptSwingDataFileName()))
                {
                    var dict = data as Dictionary<string, object>;
                    var dataVersionCode = dict.GetInteger("DataVersionCode");
                    // Writes the static field, so any instance sees the newest load.
                    swingClubData = new SwingClubData(dict, dataVersionCode);
                    if (dataVersionCode != ClientConfig.DataVersionCode)
                    {
                        //============删除旧文件
                        fname = CurrentHitConfigData.GetSwingDataFileName();
                        if (File.Exists(fname))
                        {
                            File.Delete(fname);
                        }
                        fname = CurrentHitConfigData.GetEncryptSwingDataFileName();
                        //========写入新文件
                        MonoSingleton<FileManager>.Instance.AsyncWriteEncryptZipJsonObject(fname, //must ignore case
                                                                                       swingClubData.Serialize(ClientConfig.DataVersionCode));

                    }
                    // Stamps each frame with index i and time i divided by frames per second times
                    // inserted frames; at 60 and 2, frame 30 gets 0.25 s.
                    for (int i = 0; i < swingClubData.hitData.Count; i++)
                    {
                        swingClubData.hitData[i].totalIndex = i;
                        swingClubData.hitData[i].time = i * 1f / (Base.It.ConfigData.BaseFrameCountPerSecond * Base.It.ConfigData.insertFrameCount);
                    }
                }
                break;
            case FileTaskStatus.Failed:
                break;
        }
    }
    #endregion LoadSwingData
}
