/*
 * Static helpers that call static Java methods, or read static Java fields, by class name through
 * AndroidJavaClass. Each call creates its own class handle, and the using block disposes it.
 */
using UnityEngine;

public class UnityCallAndroid
{
    public static T CallStaticFunction<T>(string javaClassName, string methodName, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(javaClassName))
        {
            return jc.CallStatic<T>(methodName, args);
        }
    }
    public static void CallStaticFunction(string javaClassName, string methodName, params object[] args)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(javaClassName))
        {
            jc.CallStatic(methodName, args);
        }
    }
    public static T GetStaticVariable<T>(string javaClassName, string methodName)
    {
        using (AndroidJavaClass jc = new AndroidJavaClass(javaClassName))
        {
            // Despite its name, methodName is used here as the name of a static field.
            return jc.GetStatic<T>(methodName);
        }
    }
}
