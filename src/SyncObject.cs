/*
 * Tracks one pending upload and its follow-up as a state machine that moves forward on repeated
 * calls to update. A call in NormalNotUp starts the UpLoadData coroutine and marks the object
 * Uping, and that coroutine later sets Uped or UpFail from the server result. Once the state is
 * Uped, update starts the callback coroutine with the stored args and returns true. UpFail also
 * returns true but skips the callback, and while Uping update returns false.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Client.Utils;
using UnityEngine;
using zalroVex.Data;

public class SyncObject 
{
    public int key;
    public SyncState state;
    public object content;
    public SyncDataType dataSourceType;
    public OnCallOver method;

    /// <summary>
    /// Kept private and handed only to the callback, which runs after a successful upload.
    /// </summary>
    private object args;

    /// <summary>
    /// ctor
    /// </summary>
    /// <param name="key"> 数据库保存的key</param>
    /// <param name="state">状态</param>
    /// <param name="_dataSourceType">数据类型</param>
    /// <param name="obj">数据内容</param>
    /// <param name="method">回调函数</param>
    /// <param name="_args">回调函数需要传的参数</param>
    public SyncObject(int key, SyncState state , SyncDataType _dataSourceType,object obj, OnCallOver method, object _args)
    {
        this.key = key;
        this.state = state;
        this.content = obj;
        this.method = method;
        this.args = _args;
        this.dataSourceType = _dataSourceType;
    }

    public bool update()
    {
        if (state == SyncState.NormalNotUp)
        {
            Common.StartCoroutine(UpLoadData());
            state = SyncState.Uping;
        }
        else if (state == SyncState.Uped)
        {
            if (method != null)
            {
                Common.StartCoroutine(method(args));
            }
            if (dataSourceType == SyncDataType.SwingData)
            {
                // For swing data the content must be a HitConfigData, or this cast throws.
                HitConfigData data = (HitConfigData)content;
                Debug.LogError("上传成功：Swing data :" + data.swingVersion.id);
            }
            return true;
        }
        else if (state == SyncState.UpFail)
        {
            if (dataSourceType == SyncDataType.SwingData)
            {
                HitConfigData data = (HitConfigData)content;
                Debug.LogError("上传失败：Swing data :" + data.swingVersion.id);
            }
            return true;
        }

        return false;
    }

    public IEnumerator UpLoadData()
    {
        CoroutineParam resultParam = new CoroutineParam();
        yield return WebAccessManager.Instance.UpLoadData(this, resultParam);
        // A result of -1 means failure and any other value means success, and with no result the
        // state stays Uping, so update keeps returning false.
        if (resultParam.param != null)
        {
            int result = Convert.ToInt32(resultParam.param);
            if (result == -1)
            {
                state = SyncState.UpFail;
            }
            else
            {
                state = SyncState.Uped;
            }
        }
    }

    /// <summary>
    /// Callbacks return an IEnumerator so that update can run them as coroutines.
    /// </summary>
    public delegate IEnumerator OnCallOver(object args);
}
