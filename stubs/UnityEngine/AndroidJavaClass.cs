// Stand-in for Unity's AndroidJavaClass: there is no JVM here, so a call goes to the C# stand-in of
// the Java class, matched by the last part of the class name (see stubs/Android).
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaClass : IDisposable
    {
        private readonly Type type;

        public AndroidJavaClass(string className)
        {
            string shortName = className.Substring(className.LastIndexOf('.') + 1);
            foreach (Type t in typeof(AndroidJavaClass).Assembly.GetTypes())
            {
                if (t.Namespace == "Android" && t.Name == shortName)
                {
                    type = t;
                }
            }
            if (type == null)
            {
                throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            }
        }

        public void CallStatic(string methodName, params object[] args)
        {
            type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        public T CallStatic<T>(string methodName, params object[] args)
        {
            return (T)type.GetMethod(methodName, BindingFlags.Public | BindingFlags.Static).Invoke(null, args);
        }

        public T GetStatic<T>(string fieldName)
        {
            return (T)type.GetField(fieldName, BindingFlags.Public | BindingFlags.Static).GetValue(null);
        }

        public void Dispose()
        {
        }
    }
}
