/*
 * Runs delayed callbacks from the per-frame update loop, each identified by an integer key. New
 * timers and cancellations are first queued in staging lists and applied at the start of the next
 * update. Callbacks can therefore add or cancel timers without changing the dictionary while it is
 * being enumerated. Each update then ticks every active TimeCall and queues finished ones for
 * removal. Keys of removed timers are recycled.
 */
using System.Collections.Generic;

namespace Client.Utils
{
    /// <summary>
    /// 延时执行处理
    /// </summary>
    public class TimeCallManager : UpdateComponent
    {
        private static TimeCallManager _instance;

        private int _validKey; //有效key

        private Dictionary<int, TimeCall> _timeCallBack = new Dictionary<int, TimeCall>(); //更新的方法
        private List<int> _freeTimeKey = new List<int>(); //回收的
        private List<TimeCall> _addCallBack = new List<TimeCall>(); //临时的
        private List<int> _delCallBack = new List<int>(); //临时的

        public TimeCallManager()
            : base()
        {
            // Registration happens in the constructor, so any instance, not only the one from
            // GetInstance, receives update calls.
            Singleton<UpdateComponentManager>.Instance.addAlwayUpdateComponet(this, UPDATE_SPACE.NONE);
        }

        //单例
        public static TimeCallManager GetInstance()
        {
            if (_instance == null)
            {
                _instance = new TimeCallManager();
            }

            return _instance;
        }

        ~TimeCallManager()
        {

        }

        //更新
        public void update(float deltaTime, float fixedDeltaTime, float realDeltaTime)
        {
            //增减 删除
            for (int i = 0; i < _addCallBack.Count; i++)
            {
                _timeCallBack.Add(_addCallBack[i].key, _addCallBack[i]);
            }

            for (int i = 0; i < _delCallBack.Count; i++)
            {
                if (_timeCallBack.ContainsKey(_delCallBack[i]) == true)
                {
                    _timeCallBack.Remove(_delCallBack[i]);
                    // A key is recycled only after its timer has really left the dictionary, so
                    // the Add above never meets a live duplicate key.
                    _freeTimeKey.Add(_delCallBack[i]);
                }
            }

            _addCallBack.Clear();
            _delCallBack.Clear();

            // Finished keys are collected first, because removing from the dictionary inside the
            // foreach would break the enumeration.
            List<int> remove = new List<int>();

            //执行
            foreach (KeyValuePair<int, TimeCall> value in _timeCallBack)
            {
                int key = value.Key;
                TimeCall times = value.Value;

                // A true result ends the timer, but it stays in the dictionary until the next
                // update applies the queued removal.
                if (times.update() == true)
                {
                    remove.Add(key);
                }
            }

            //移除
            for (int i = 0; i < remove.Count; i++)
            {
                removeTimeCallBack(remove[i]);
            }
        }

        //增加timer
        public int addTimeCall(float time, TimeCall.OnTimeCallOver method, object args)
        {
            int findKey = GetFreeKey();

            // The timer becomes active only when the next update moves it into the dictionary.
            _addCallBack.Add(new TimeCall(findKey, time, 1, method, args, TIME_TYPE.REAL));

            return findKey;
        }

        //增加timer
        public int addGameTimeCall(float time, TimeCall.OnTimeCallOver method, object args)
        {
            int findKey = GetFreeKey();

            _addCallBack.Add(new TimeCall(findKey, time, 1, method, args, TIME_TYPE.GAME));

            return findKey;
        }

        //移除TimeCallBack时间
        public void removeTimeCallBack(int Key)
        {
            // Only active keys are queued, so a timer still waiting in _addCallBack is not
            // cancelled by this call.
            if (_timeCallBack.ContainsKey(Key) == true)
            {
                _delCallBack.Add(Key);
            }
        }

        //获取TimeCall
        public TimeCall getTimeCall(int Key)
        {
            if (_timeCallBack.ContainsKey(Key) == true)
            {
                return _timeCallBack[Key];
            }
            else
            {
                // Pending additions are searched too, so a key from addTimeCall can be found
                // before the next update.
                for (int i = 0; i < _addCallBack.Count; i++)
                {
                    if (_addCallBack[i].key == Key)
                    {
                        return _addCallBack[i];
                    }
                }
            }

            return null;
        }

        //获取一个Key
        private int GetFreeKey()
        {
            //return key
            int findKey = -1;
            if (_freeTimeKey.Count > 0)
            {
                // The oldest freed key is reused first. For example, if keys 0, 1 and 2 were
                // issued and 1 was freed, the next keys are 1 and then 3.
                findKey = _freeTimeKey[0];

                _freeTimeKey.RemoveAt(0);
            }

            if (findKey == -1)
            {
                findKey = _validKey++;
            }

            return findKey;
        }

        //清理
        public void clearAllTimeCallBack()
        {
            // This only queues removals, so the enumeration is safe; timers still pending in
            // _addCallBack are not cleared.
            foreach (KeyValuePair<int, TimeCall> value in _timeCallBack)
            {
                removeTimeCallBack(value.Key);
            }
        }
    }
}
