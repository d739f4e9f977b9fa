// Stand-in for the Unity engine's Java bridge: a Java class name resolves to the C# class of the same full name (namespace = Java package).
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaException : Exception
    {
        public AndroidJavaException(string message) : base(message) { }
    }

    public class AndroidJavaObject : IDisposable
    {
        readonly Type type;
        readonly object value;

        internal AndroidJavaObject(object value) { this.value = value; type = value.GetType(); }

        // As in the engine, the bridge exists only on Android: elsewhere creating a Java object throws.
        protected AndroidJavaObject(string className)
        {
            if (Application.platform != RuntimePlatform.Android)
                throw new AndroidJavaException("the Java bridge is only available on Android");
            var name = className.Replace('/', '.');
            type = AppDomain.CurrentDomain.GetAssemblies().Select(a => a.GetType(name)).FirstOrDefault(t => t != null)
                ?? throw new AndroidJavaException("java.lang.ClassNotFoundException: " + className);
        }

        // Nothing to release: no Java reference is held here.
        public void Dispose() { }

        public void CallStatic(string methodName, params object[] args) => Call(methodName, args);
        public T CallStatic<T>(string methodName, params object[] args) => Wrap<T>(Call(methodName, args));

        public T GetStatic<T>(string fieldName)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            var f = type.GetField(fieldName, flags);
            var p = type.GetProperty(fieldName, flags);
            if (f == null && p == null) throw new AndroidJavaException("java.lang.NoSuchFieldError: " + fieldName);
            return Wrap<T>(f != null ? f.GetValue(null) : p.GetValue(null));
        }

        object Call(string methodName, object[] args)
        {
            args ??= new object[0];
            var m = type.GetMethods(BindingFlags.Public | BindingFlags.Static).FirstOrDefault(x => x.Name == methodName && x.GetParameters().Length == args.Length)
                ?? throw new AndroidJavaException("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            return m.Invoke(null, BindingFlags.DoNotWrapExceptions, null, args, null);
        }

        static T Wrap<T>(object v)
        {
            if (typeof(T) == typeof(AndroidJavaObject) && v != null && !(v is AndroidJavaObject)) v = new AndroidJavaObject(v);
            return v == null ? default : v is T t ? t : (T)Convert.ChangeType(v, typeof(T));
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
