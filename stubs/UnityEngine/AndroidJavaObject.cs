// Stand-in for the Unity engine (not rebuilt): AndroidJavaObject makes the stand-in class of that Java name.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly object target;

        public AndroidJavaObject(string className, params object[] args)
        {
            Type type = typeof(AndroidJavaObject).Assembly.GetType(className);
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
            target = Activator.CreateInstance(type, args);
        }

        public void Call(string methodName, params object[] args) => Invoke(methodName, args);

        public T Call<T>(string methodName, params object[] args)
        {
            object r = Invoke(methodName, args);
            return r is T t ? t : (T)Convert.ChangeType(r, typeof(T));
        }

        object Invoke(string methodName, object[] args)
        {
            // Methods are matched by name and argument count only, and static ones are included;
            // Unity looks up the Java method by its argument types and needs CallStatic for static
            // methods.
            foreach (MethodInfo m in target.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static))
                if (m.Name == methodName && m.GetParameters().Length == args.Length)
                    return m.Invoke(m.IsStatic ? null : target, BindingFlags.DoNotWrapExceptions, null, args, null);
            throw new Exception("java.lang.NoSuchMethodError: " + methodName);
        }
    }
}
