// Stand-in for Unity's Android Java bridge (engine stand-in): the player is a Windows one, so these only
// compile; any call throws NotSupportedException.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        public AndroidJavaObject(string className, params object[] args) { }

        internal AndroidJavaObject() { }

        static NotSupportedException NotHere() { return new NotSupportedException("Android Java calls are not available on this platform"); }

        public void Call(string methodName, params object[] args) { throw NotHere(); }
        public ReturnType Call<ReturnType>(string methodName, params object[] args) { throw NotHere(); }
        public FieldType Get<FieldType>(string fieldName) { throw NotHere(); }
        public FieldType GetStatic<FieldType>(string fieldName) { throw NotHere(); }
        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) { }
    }
}
