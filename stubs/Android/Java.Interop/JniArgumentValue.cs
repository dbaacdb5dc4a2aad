// Stand-in for Java.Interop's JniArgumentValue: one JNI argument (jvalue) as the binding passes it.
using System;
using System.Runtime.InteropServices;

namespace Java.Interop
{
    [StructLayout(LayoutKind.Explicit)]
    public struct JniArgumentValue
    {
        [FieldOffset(0)] bool z;
        [FieldOffset(0)] int i;
        [FieldOffset(0)] long j;
        [FieldOffset(0)] double d;
        [FieldOffset(0)] IntPtr l;

        public JniArgumentValue(bool value) : this() { z = value; }
        public JniArgumentValue(int value) : this() { i = value; }
        public JniArgumentValue(long value) : this() { j = value; }
        public JniArgumentValue(double value) : this() { d = value; }
        public JniArgumentValue(IntPtr value) : this() { l = value; }

        internal object ToObject(Type type)
        {
            if (type == typeof(bool)) return z;
            if (type == typeof(int)) return i;
            if (type == typeof(long)) return j;
            if (type == typeof(double)) return d;
            return JavaVM.GetObject(l);
        }
    }
}
