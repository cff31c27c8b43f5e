/*
 * Runs a throttled queue of SyncObjects. New objects wait in a pending list, and each update tick
 * moves at most one of them into the active dictionary while it holds fewer than upingCount
 * entries. Every active object's update() runs on each tick, and those that return true are queued
 * for deletion. Deletions take effect at the start of the next tick, and their keys return to a
 * free list for reuse.
 */
using System.Collections.Generic;
using UnityEngine;
using Client.Utils;
using zalroVex.Data;
using System;

public class SyncManager : Singleton<SyncManager>, UpdateComponent {

    private int _validKey = 0;
    public static int synTotal = 1;

    public int upingCount = 1;

    private readonly object syncLock = new object();

    private Dictionary<int, SyncObject> _upingList = new Dictionary<int, SyncObject>();
    private List<SyncObject> _addUpList = new List<SyncObject>();
    private List<int> _delupList = new List<int>();

    private List<int> _freeTimeKey = new List<int>();

    // Use this for initialization
    public SyncManager() {
        UpdateComponentManager.Instance.addAlwayUpdateComponet(this, UPDATE_SPACE.HALF_SECOND);

    }

    ~SyncManager() {
    }

    public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime) {

        // Only one pending object is promoted per call, so filling several free slots takes
        // several ticks.
        if (_upingList.Count < upingCount && _addUpList.Count > 0) {
            SyncObject obj = _addUpList[0];
            _upingList.Add(obj.key, obj);
            _addUpList.Remove(obj);
        }
        
        // Deletion is deferred to this point because removing during the foreach loops below, or
        // in clearAllSyncObject, would modify _upingList while it is being enumerated. The
        // ContainsKey check also means a key queued twice is freed only once.
        for(int i = 0; i < _delupList.Count; i++) {
            if (_upingList.ContainsKey(_delupList[i])) {
                _upingList.Remove(_delupList[i]);
                _freeTimeKey.Add(_delupList[i]);
            }
        }
        _delupList.Clear();

		// Finished keys are collected first because RemoveSyncObject only queues them. They
		// actually leave the dictionary on the next tick.
		List<int> upingEndList = new List<int>();
		foreach (KeyValuePair<int, SyncObject> kv in _upingList)
		{
			
			int key = kv.Key;
            SyncObject syncObject = kv.Value;
            if (syncObject.update()) {
                upingEndList.Add(key);
            } 

        }

        for (int i = 0; i < upingEndList.Count; i++) {
            RemoveSyncObject(upingEndList[i]);
        }
	}


    /// <summary>
    /// Freed keys are reused oldest first. For example, with a free list of [3, 5], the calls
    /// return 3, then 5, and only after that _validKey.
    /// </summary>
    private int GetFreeKey() {

        int key = -1;

        if (_freeTimeKey.Count > 0) {
            key = _freeTimeKey[0];
            _freeTimeKey.RemoveAt(0);
        }

        if(key == -1) {
            key = _validKey;
            _validKey++;
        }
        return key;
    }


    public int AddSyncObject(HitConfigData configData, SyncObject.OnCallOver method, object args ) {

        int key = GetFreeKey();

        _addUpList.Add(new SyncObject(key, SyncState.None, SyncDataType.SwingData, configData, method, args));
        
        return key;
    }



    /// <summary>
    /// 增加数据同步
    /// </summary>
    /// <returns> 返回 </returns>
    public int AddSyncObject(object data, SyncDataType dataType, SyncObject.OnCallOver method, object args) {

        int key = GetFreeKey();

        _addUpList.Add(new SyncObject(key, SyncState.None, dataType, data, method, args));

        return key;
    }

    /// <summary>
    /// Only active keys are queued, so a key still pending is ignored here.
    /// </summary>
    public void RemoveSyncObject(int Key) {
        if(_upingList.ContainsKey(Key)) {
            _delupList.Add(Key);
        }
    }

    public SyncObject getSyncObject(int Key) {
        if (_upingList.ContainsKey(Key)) {
            return _upingList[Key];
        }
        for(int i = 0; i < _addUpList.Count; i++) {
            if(_addUpList[i].key == Key) {
                return _addUpList[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Pending keys are freed immediately, while active keys are freed at the next update.
    /// </summary>
    public void clearAllSyncObject() {
        foreach (KeyValuePair<int, SyncObject> kv in _upingList)
        {
            RemoveSyncObject(kv.Key);
        }
        for (int i = 0; i < _addUpList.Count; i++) {
            _freeTimeKey.Add(_addUpList[i].key);
        }
        _addUpList.Clear();
    }
}
