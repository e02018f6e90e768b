// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: there is no Java VM, so each call
// names the Java object it reaches and prints what the device would do.
using System;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected readonly string javaName;

        public AndroidJavaObject(string javaName)
        {
            this.javaName = javaName;
        }

        // A static field read; only object-valued fields (e.g. UnityPlayer.currentActivity) are known.
        public FieldType GetStatic<FieldType>(string fieldName)
        {
            object value = typeof(FieldType) == typeof(AndroidJavaObject) ? new AndroidJavaObject(javaName + "." + fieldName) : null;
            return value is FieldType ? (FieldType)value : default(FieldType);
        }

        public ReturnType Call<ReturnType>(string methodName, params object[] args)
        {
            string call = javaName + "." + methodName + "(" + string.Join(", ", args) + ")";
            if (methodName == "moveTaskToBack")
            {
                Console.WriteLine("Android: " + call + ": the app would move to the background");
                object moved = true;
                return moved is ReturnType ? (ReturnType)moved : default(ReturnType);
            }
            Console.WriteLine("Android: " + call + ": not available without a device");
            return default(ReturnType);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
        }
    }
}
