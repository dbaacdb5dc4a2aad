// Stand-in for Mono.Android's Android.Runtime.JNIEnv: strings and arrays handed to Java and back, as JNI references.
using System;
using Java.Interop;

namespace Android.Runtime
{
    public static class JNIEnv
    {
        public static IntPtr NewString(string text) => JavaVM.NewReference(text);

        /// <summary>A Java array holding a copy of the managed one.</summary>
        public static IntPtr NewArray<T>(T[] array) => JavaVM.NewReference(array?.Clone());

        public static void DeleteLocalRef(IntPtr handle) => JavaVM.DeleteReference(handle);

        public static void CopyArray<T>(IntPtr src, T[] dest) => Array.Copy((Array)JavaVM.GetObject(src), dest, dest.Length);

        public static void CopyArray<T>(T[] src, IntPtr dest) => Array.Copy(src, (Array)JavaVM.GetObject(dest), src.Length);

        public static Array GetArray(IntPtr array_ptr, JniHandleOwnership transfer, Type element_type)
        {
            Array source = (Array)JavaVM.GetObject(array_ptr);
            if (source == null)
                return null;
            Array array = Array.CreateInstance(element_type, source.Length);
            Array.Copy(source, array, source.Length);
            return array;
        }

        public static IntPtr ToLocalJniHandle(IJavaObject value) => value == null ? IntPtr.Zero : JavaVM.NewReference(JavaVM.GetObject(value.Handle));
    }

    /// <summary>Stand-in: wraps the managed callback that Java calls.</summary>
    public static class JNINativeWrapper
    {
        public static Delegate CreateDelegate(Delegate dlg) => dlg;
    }

    /// <summary>Stand-in: a java.util.List seen as an IList of managed peers.</summary>
    public class JavaList<T> : System.Collections.Generic.List<T>
    {
        public static System.Collections.Generic.IList<T> FromJniHandle(IntPtr handle, JniHandleOwnership transfer)
        {
            if (handle == IntPtr.Zero)
                return null;
            JavaList<T> list = new JavaList<T>();
            foreach (object item in (System.Collections.IEnumerable)JavaVM.GetObject(handle))
                list.Add((T)Java.Lang.Object.GetObject(JavaVM.NewReference(item), JniHandleOwnership.TransferLocalRef, typeof(T)));
            return list;
        }
    }
}
