// Stand-in for the Java VM behind JNI (Android's ART): the reference table (handle -> object) and the class loader that
// finds a Java class's stand-in code and calls its members by their JNI names, such as "execute.(Ljava/lang/String;)I".
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace Java.Interop
{
    static unsafe class JavaVM
    {
        static readonly Dictionary<IntPtr, object> references = new Dictionary<IntPtr, object>();
        static long lastReference = 0x1000;

        internal static IntPtr NewReference(object value)
        {
            if (value == null)
                return IntPtr.Zero;
            lock (references)
            {
                IntPtr handle = new IntPtr(++lastReference);
                references[handle] = value;
                return handle;
            }
        }

        internal static object GetObject(IntPtr handle)
        {
            if (handle == IntPtr.Zero)
                return null;
            lock (references)
            {
                if (references.TryGetValue(handle, out object value))
                    return value;
            }
            throw new ArgumentException("JNI DETECTED ERROR: invalid reference 0x" + handle.ToString("x"));
        }

        internal static void DeleteReference(IntPtr handle)
        {
            lock (references)
                references.Remove(handle);
        }

        /// <summary>Loads "a/b/C" as the type a.b.C of the library (assembly) named for its package a.b, as a class loader reads a jar.</summary>
        internal static Type FindClass(string classPath)
        {
            string typeName = classPath.Replace('/', '.');
            string package = typeName.Substring(0, Math.Max(0, typeName.LastIndexOf('.')));
            Type type = null;
            try
            {
                type = Assembly.Load(new AssemblyName(package)).GetType(typeName);
            }
            catch (System.IO.FileNotFoundException)
            {
            }
            return type ?? throw new TypeLoadException("java.lang.NoClassDefFoundError: " + classPath);
        }

        /// <summary>Calls the member "name.(params)return" of the class (a constructor when name is empty) with the JNI arguments.</summary>
        internal static object Invoke(Type javaClass, object self, string encodedMember, JniArgumentValue* parameters)
        {
            int dot = encodedMember.IndexOf('(');
            string name = dot > 0 ? encodedMember.Substring(0, dot - 1) : null;
            string signature = encodedMember.Substring(dot);
            MethodBase member = name == null
                ? javaClass.GetConstructors().FirstOrDefault(c => Signature(c) == signature)
                : javaClass.GetMethods(BindingFlags.Public | (self == null ? BindingFlags.Static : BindingFlags.Instance))
                           .FirstOrDefault(m => m.Name == name && Signature(m) == signature);
            if (member == null)
                throw new MissingMethodException("java.lang.NoSuchMethodError: " + javaClass.FullName + "." + encodedMember);

            ParameterInfo[] parameterInfos = member.GetParameters();
            object[] arguments = new object[parameterInfos.Length];
            for (int i = 0; i < arguments.Length; i++)
                arguments[i] = parameters[i].ToObject(parameterInfos[i].ParameterType);
            try
            {
                return member is ConstructorInfo constructor ? constructor.Invoke(arguments) : member.Invoke(self, arguments);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                throw;
            }
        }

        static string Signature(MethodBase member)
        {
            Type returnType = member is MethodInfo method ? method.ReturnType : typeof(void);
            return "(" + string.Concat(member.GetParameters().Select(p => Descriptor(p.ParameterType))) + ")" + Descriptor(returnType);
        }

        static string Descriptor(Type type)
        {
            if (type.IsArray) return "[" + Descriptor(type.GetElementType());
            if (type == typeof(void)) return "V";
            if (type == typeof(bool)) return "Z";
            if (type == typeof(int)) return "I";
            if (type == typeof(long)) return "J";
            if (type == typeof(double)) return "D";
            if (type == typeof(string)) return "Ljava/lang/String;";
            return "L" + type.FullName.Replace('.', '/') + ";";
        }
    }
}
