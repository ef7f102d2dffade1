// Stands in for AndroidJavaObject/AndroidJavaClass (calls into Java on the device): every call is logged with its
// arguments and answers with a default value, or a new stand-in object when an AndroidJavaObject is asked for.
using System;
using System.Linq;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        readonly string javaName;

        public AndroidJavaObject(string className, params object[] args) : this(className) { Log("new " + className, args); }

        protected AndroidJavaObject(string javaName) { this.javaName = javaName; }

        protected static void Log(string call, object[] args)
        {
            Debug.Log("Android: " + call + "(" + string.Join(", ", (args ?? new object[0]).Select(a => a == null ? "null" : a.ToString())) + ")");
        }

        T Answer<T>(string member, string what, object[] args)
        {
            Log(javaName + "." + what, args);
            return typeof(AndroidJavaObject).IsAssignableFrom(typeof(T)) ? (T)(object)new AndroidJavaObject(javaName + "." + member) : default(T);
        }

        public void Call(string methodName, params object[] args) { Answer<object>(methodName, methodName, args); }
        public T GetStatic<T>(string fieldName) { return Answer<T>(fieldName, "GetStatic " + fieldName, null); }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { Log("class " + className, null); }
    }
}
