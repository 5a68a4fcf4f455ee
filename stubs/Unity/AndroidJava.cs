// Stand-in for Unity's bridge to Java: a Java class name is looked up as the C# type of the same
// full name in this assembly (the phone's stand-ins), and a call goes to its method of that name and
// argument count. An unknown class throws, as Java's class loader would. Not Unity itself.
using System;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class AndroidJavaObject
    {
        protected Type type;
        protected object instance;

        public AndroidJavaObject(object instance)
        {
            this.instance = instance;
            type = instance?.GetType();
        }

        public void Call(string methodName, params object[] args) { Invoke(methodName, args); }
        public T Call<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }

        protected object Invoke(string methodName, object[] args)
        {
            // A trailing parameter with a default stands for the Java overload without that argument.
            MethodInfo method = type.GetMethods().FirstOrDefault(m => m.Name == methodName && m.GetParameters().Length >= args.Length
                && m.GetParameters().Count(p => !p.IsOptional) <= args.Length);
            if (method == null) throw new Exception("java.lang.NoSuchMethodError: " + type.FullName + "." + methodName);
            object[] values = args.Select(a => a is AndroidJavaObject o ? o.instance : a)
                .Concat(Enumerable.Repeat(Type.Missing, method.GetParameters().Length - args.Length)).ToArray();
            try { return method.Invoke(instance, values); }
            catch (TargetInvocationException e) { throw e.InnerException; }
        }

        protected static T Wrap<T>(object value)
        {
            return typeof(T) == typeof(AndroidJavaObject) && value != null ? (T)(object)new AndroidJavaObject(value) : (T)value;
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(null)
        {
            type = typeof(AndroidJavaClass).Assembly.GetType(className);
            if (type == null) throw new Exception("java.lang.ClassNotFoundException: " + className);
        }

        public void CallStatic(string methodName, params object[] args) { Invoke(methodName, args); }
        public T CallStatic<T>(string methodName, params object[] args) { return Wrap<T>(Invoke(methodName, args)); }

        public T GetStatic<T>(string fieldName)
        {
            return Wrap<T>(type.GetField(fieldName)?.GetValue(null) ?? type.GetProperty(fieldName)?.GetValue(null));
        }
    }
}
