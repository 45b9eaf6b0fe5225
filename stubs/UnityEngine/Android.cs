// Stand-in for Unity's Java bridge (UnityEngine.AndroidJavaObject / AndroidJavaClass): a Java class
// name resolves to the C# replacement of the same full name in stubs/Android, whose public static
// members are called by name. Not Unity itself.
using System;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        readonly Type type;

        public AndroidJavaObject(string className, params object[] args)
        {
            type = typeof(AndroidJavaObject).Assembly.GetType(className);
        }

        public void CallStatic(string methodName, params object[] args) { Call(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return (T)Call(methodName, args); }
        public T GetStatic<T>(string fieldName) { return (T)type.GetField(fieldName).GetValue(null); }
        // No Java reference is held here, so there is nothing to release.
        public void Dispose() { }

        object Call(string methodName, object[] args)
        {
            foreach (var m in type.GetMethods(BindingFlags.Public | BindingFlags.Static))
                if (m.Name == methodName && m.GetParameters().Length == args.Length) return m.Invoke(null, args);
            throw new MissingMethodException(type.FullName, methodName);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className) { }
    }
}
