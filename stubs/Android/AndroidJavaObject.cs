// Stand-in for Unity's bridge to the Java side of an Android app (AndroidJavaClass / AndroidJavaObject; the Unity
// engine and the Java side are not to be had here). A Java class the game names is a C# class in this folder whose
// static methods and fields carry the Java names; calls are handed to them by reflection.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        static readonly Dictionary<string, Type> javaClasses = new Dictionary<string, Type>
        {
            { "com.unity3d.player.UnityPlayer", typeof(Java.UnityPlayer) },
            { "com.aldenia.PaymentSdkV2.PaymentJoy", typeof(Java.PaymentJoy) },
            { "com.letang.logsdk.LogSDK", typeof(Java.LogSDK) },
            { "com.aldenia.sdk.AldeniaLog", typeof(Java.AldeniaLog) },
        };

        internal readonly Type type;
        internal readonly object instance;

        internal AndroidJavaObject(object instance)
        {
            this.instance = instance;
            type = instance.GetType();
        }

        protected AndroidJavaObject(string className, bool isClass)
        {
            if (!javaClasses.TryGetValue(className, out type))
                throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public T Call<T>(string methodName, params object[] args) { return (T)Invoke(instance, methodName, args); }

        public void Call(string methodName, params object[] args) { Invoke(instance, methodName, args); }

        protected object Invoke(object target, string methodName, object[] args)
        {
            MethodInfo m = type.GetMethod(methodName, BindingFlags.Public | (target == null ? BindingFlags.Static : BindingFlags.Instance));
            if (m == null) throw new Exception("java.lang.NoSuchMethodError: " + methodName);
            return m.Invoke(target, args);
        }

        public void Dispose() { }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className, true) { }

        public void CallStatic(string methodName, params object[] args) { Invoke(null, methodName, args); }

        public T CallStatic<T>(string methodName, params object[] args) { return (T)Invoke(null, methodName, args); }

        public T GetStatic<T>(string fieldName)
        {
            object value = type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
            return value is T t ? t : (T)(object)new AndroidJavaObject(value);
        }
    }
}
